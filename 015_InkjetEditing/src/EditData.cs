/*
 * Holds an image's edit settings and per-face retouch state, and raises property-change
 * notifications when they change. Most settings sit in a name-keyed dictionary read through
 * GetParamValue, so an unset entry reads as its type's default, and a setter stores and notifies
 * only when the new value differs from that read. GetFaceData runs face detection once and sizes
 * the per-face level arrays. SelectFace tests a point against the face polygons to set
 * SelectedFace, which SelectedRetouchLevel then indexes. SetDefaultFacialRetouch saves the levels
 * and sets them to Medium, ResumeFacialRetouch restores them, ClearFaceData resets face state, and
 * CloneData copies the state into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Inkjet.Core;
using Inkjet.Editing.Filters.FacialRetouch;
using Inkjet.Editing.Filters.Sharpening;
using Inkjet.Editing.MIVONO;
using Inkjet.Utilities;
using Inkjet.Diagnostics.Logging;

namespace Inkjet.Editing
{
    public class EditData : ObservableObject, ICloneable
    {
        /// <summary>
        /// One corner array per detected face, which HitTest treats as a polygon; while this is
        /// non-null, GetFaceData returns without detecting.
        /// </summary>
        private PointF[][] m_FacePoints = null;
        /// <summary>
        /// Per-face retouch levels, indexed like m_FacePoints; SelectedRetouchLevel reads and
        /// writes the entry at SelectedFace.
        /// </summary>
        private FacialRetouchLevel[] m_CustomFacialRetouchLevel = null;
        /// <summary>
        /// Saved levels that ResumeFacialRetouch restores; the shown code sets this null or
        /// non-null together with m_CustomFacialRetouchLevel, and at the same length.
        /// </summary>
        private FacialRetouchLevel[] m_LastCustomFacialRetouch = null;
        /// <summary>
        /// -1 is the value before any detection and after ClearFaceData; 0 means detection reported
        /// no faces, which SelectFace treats as an immediate miss.
        /// </summary>
        private int m_FaceCount = -1;
        /// <summary>
        /// -1 means no face is selected.
        /// </summary>
        private int m_SelectedFace = -1;

        /// <summary>
        /// Setting values keyed by property name; a missing key stands for the default value of the
        /// property's type.
        /// </summary>
        private readonly IDictionary<string, object> m_Parameters = new Dictionary<string, object>();

        #region ctor
        /// <summary>
        ///     Construct a default EditData obejct with all parameters' value set to default. 
        /// </summary>
        public EditData()
        {
        }
        #endregion

        #region public properties
        /// <summary>
        /// Gets or sets the value of Velneto Perfect Touch flag.
        /// </summary>
        /// <value>
        /// <c>true</c> use Velneto Perfect Touch to adjust the image automatically.
        /// <c>false</c> do not use Velneto Perfect Touch.
        /// </value>
        public bool VelnetoPerfectTouch
        {
            // An absent key reads as false, so a new instance starts with this flag off.
            get { return GetParamValue<bool>("VelnetoPerfectTouch"); }

            set
            {
                // Comparing with the getter means assigning the current value, including assigning
                // the default to an unset key, neither adds an entry nor raises a notification;
                // every dictionary-backed property in this class follows this pattern.
                if (VelnetoPerfectTouch != value)
                {
                    m_Parameters["VelnetoPerfectTouch"] = value;
                    RaisePropertyChanged("VelnetoPerfectTouch");
                }
            }
        }

        public bool RedEye
        {
            get { return GetParamValue<bool>("RedEye"); }

            set
            {
                if (RedEye != value)
                {
                    m_Parameters["RedEye"] = value;
                    RaisePropertyChanged("RedEye");
                }
            }
        }

        public bool AutoFacialRetouch
        {
            get { return GetParamValue<bool>("AutoFacialRetouch"); }

            set
            {
                if (AutoFacialRetouch != value)
                {
                    m_Parameters["AutoFacialRetouch"] = value;
                    RaisePropertyChanged("AutoFacialRetouch");
                }
            }
        }

        public bool ColorRestoration
        {
            get { return GetParamValue<bool>("ColorRestoration"); }

            set
            {
                if (ColorRestoration != value)
                {
                    m_Parameters["ColorRestoration"] = value;
                    RaisePropertyChanged("ColorRestoration");
                }
            }
        }

        /// <summary>
        /// Gets or sets the sharpening level.
        /// </summary>
        public SharpeningLevels SharpeningLevel
        {
            // Reads the enum's zero value until a level has been stored.
            get { return GetParamValue<SharpeningLevels>("SharpeningLevel"); }
            set
            {
                if (SharpeningLevel != value)
                {
                    m_Parameters["SharpeningLevel"] = value;
                    RaisePropertyChanged("SharpeningLevel");
                }
            }
        }

        public int FaceCount
        {
            get
            {
                return m_FaceCount;
            }
            // Only GetFaceData, ClearFaceData and CloneData change the count, through the field or
            // this private setter.
            private set
            {
                m_FaceCount = value;
            }
        }

        public PointF[][] FacePoints
        {
            get
            {
                return m_FacePoints;
            }
            // Assigning a non-null array here makes a later GetFaceData return early, so the given
            // polygons are used instead of detection.
            set
            {
                m_FacePoints = value;
            }
        }

        public FacialRetouchLevel[] CustomFacialRetouchLevel
        {
            get
            {
                return m_CustomFacialRetouchLevel;
            }
            set
            {
                // This is a reference comparison: reassigning the same array instance, even after
                // its elements changed, takes no new snapshot and raises no notification.
                if (m_CustomFacialRetouchLevel != value)
                {
                    m_CustomFacialRetouchLevel = value;
                    if (m_CustomFacialRetouchLevel != null)
                    {
                        // The snapshot is an element copy, so later writes through
                        // SelectedRetouchLevel change the live array but not the copy that
                        // ResumeFacialRetouch restores from.
                        m_LastCustomFacialRetouch = new FacialRetouchLevel[m_CustomFacialRetouchLevel.Length];
                        Array.Copy(m_CustomFacialRetouchLevel, m_LastCustomFacialRetouch, m_CustomFacialRetouchLevel.Length);
                    }
                    else
                    {
                        m_LastCustomFacialRetouch = null;
                    }
                    RaisePropertyChanged("CustomFacialRetouchLevel");
                }
            }
        }

        public int SelectedFace
        {
            get { return m_SelectedFace; }
            private set
            {
                if (m_SelectedFace == -1 && m_SelectedFace == value)
                {
                    return;
                }
                // Selecting the face that is already selected raises no notification.
                if (m_SelectedFace != value)
                {
                    m_SelectedFace = value;
                    RaisePropertyChanged("SelectedFace");
                }
            }
        }

        public FacialRetouchLevel SelectedRetouchLevel
        {
            get
            {
                // Answers only for the selected face; with no selection (-1) it yields
                // FacialRetouchLevel.None instead of an array entry.
                if (SelectedFace >= 0 && SelectedFace < m_CustomFacialRetouchLevel.Length)
                {
                    return m_CustomFacialRetouchLevel[SelectedFace];
                }
                return FacialRetouchLevel.None;
            }
            set
            {
                // Writes the selected face's entry in place without touching
                // m_LastCustomFacialRetouch; with no selection the value is dropped and nothing is
                // raised.
                if (SelectedFace >= 0 && SelectedFace < m_CustomFacialRetouchLevel.Length)
                {
                    m_CustomFacialRetouchLevel[SelectedFace] = value;
                    RaisePropertyChanged("SelectedRetouchLevel");
                }
            }
        }

        /// <summary>
        /// Gets or sets the brightness that will be adjusted.
        /// </summary>
        public double Brightness
        {
            // Brightness and the other double settings read 0.0 until set.
            get { return GetParamValue<double>("Brightness"); }
            set
            {
                if (Brightness != value)
                {
                    m_Parameters["Brightness"] = value;
                    RaisePropertyChanged("Brightness");
                }
            }
        }

        /// <summary>
        /// Gets or sets the contrast that will be changed.
        /// </summary>
        public double Contrast
        {
            get { return GetParamValue<double>("Contrast"); }
            set
            {
                if (Contrast != value)
                {
                    m_Parameters["Contrast"] = value;
                    RaisePropertyChanged("Contrast");
                }
            }
        }

        /// <summary>
        /// Gets or sets the saturation that will be adjusted.
        /// </summary>
        public double Saturation
        {
            get { return GetParamValue<double>("Saturation"); }
            set
            {
                if (Saturation != value)
                {
                    m_Parameters["Saturation"] = value;
                    RaisePropertyChanged("Saturation");
                }
            }
        }

        public double Noise
        {
            get { return GetParamValue<double>("Noise"); }
            set
            {
                if (Noise != value)
                {
                    m_Parameters["Noise"] = value;
                    RaisePropertyChanged("Noise");
                }
            }
        }

        public double WhiteBalance
        {
            get { return GetParamValue<double>("WhiteBalance"); }
            set
            {
                if (WhiteBalance != value)
                {
                    m_Parameters["WhiteBalance"] = value;
                    RaisePropertyChanged("WhiteBalance");
                }
            }
        }

        public double Shadows
        {
            get
            {
                return GetParamValue<double>("Shadows");
            }
            set
            {
                if (Shadows != value)
                {
                    m_Parameters["Shadows"] = value;
                    RaisePropertyChanged("Shadows");
                }
            }
        }

        public double Midtones
        {
            get
            {
                return GetParamValue<double>("Midtones");
            }
            set
            {
                if (Midtones != value)
                {
                    m_Parameters["Midtones"] = value;
                    RaisePropertyChanged("Midtones");
                }
            }
        }

        public double Highlights
        {
            get
            {
                return GetParamValue<double>("Highlights");
            }
            set
            {
                if (Highlights != value)
                {
                    m_Parameters["Highlights"] = value;
                    RaisePropertyChanged("Highlights");
                }
            }
        }

        /// <summary>
        /// Gets or sets the angle value that the image will be rotated by.
        /// </summary>
        /// <value>
        /// Angle value in degree.
        /// </value>
        public int RotateAngle
        {
            get { return GetParamValue<int>("RotateAngle"); }
            set
            {
                if (RotateAngle != value)
                {
                    m_Parameters["RotateAngle"] = value;
                    RaisePropertyChanged("RotateAngle");
                }
            }
        }

        /// <summary>
        /// Gets or sets the exposure value that Exposure will be adjusted.  
        /// </summary>
        public int Exposure
        {
            get { return GetParamValue<int>("Exposure"); }
            set
            {
                if (Exposure != value)
                {
                    m_Parameters["Exposure"] = value;
                    RaisePropertyChanged("Exposure");
                }
            }
        }

        public bool Mirrored
        {
            get { return GetParamValue<bool>("Mirrored"); }
            set
            {
                if (Mirrored != value)
                {
                    m_Parameters["Mirrored"] = value;
                    RaisePropertyChanged("Mirrored");
                }
            }
        }

        public bool Flipped
        {
            get { return GetParamValue<bool>("Flipped"); }
            set
            {
                if (Flipped != value)
                {
                    m_Parameters["Flipped"] = value;
                    RaisePropertyChanged("Flipped");
                }
            }
        }

        public ColorEffect ColorEffect
        {
            get { return GetParamValue<ColorEffect>("ColorEffect"); }
            set
            {
                if (ColorEffect != value)
                {
                    m_Parameters["ColorEffect"] = value;
                    RaisePropertyChanged("ColorEffect");
                }
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns the stored value cast to T, or a fallback when the key is absent or the cast
        /// throws; for example, GetParamValue&lt;double&gt;("Noise") on a new instance returns 0.0.
        /// </summary>
        public T GetParamValue<T>(string paramName) where T : new()
        {
            try
            {
                if (!m_Parameters.ContainsKey(paramName))
                {
                    // For value types default(T) is non-null and is returned; for reference types
                    // it is null, so a new T() is built instead.
                    if (default(T) != null)
                    {
                        return default(T);
                    }
                    else
                    {
                        return new T();
                    }
                }
                else
                {
                    // A stored value of another type, such as a boxed int read as double, fails
                    // the unboxing cast and lands in the catch, which gives the same fallback.
                    return (T)m_Parameters[paramName];
                }
            }
            catch
            {
                if (default(T) != null)
                {
                    return default(T);
                }
                else
                {
                    return new T();
                }
            }
        }

        public void GetFaceData(Bitmap bitmap)
        {
            // Detection runs once per face-data lifetime; ClearFaceData must reset m_FacePoints
            // before a new bitmap can be detected.
            if (m_FacePoints != null)
            {
                return;
            }
            try
            {
                FaceDetectFilter faceDetectFilter = new FaceDetectFilter();
                // Apply takes the parameter by ref, so any bitmap it assigns back replaces only
                // this method's local reference, not the caller's variable.
                faceDetectFilter.Apply(ref bitmap);

                m_FacePoints = faceDetectFilter.FacePoints;
                m_FaceCount = faceDetectFilter.FaceCount;

                // Both level arrays get one entry per detected face, each holding the enum's
                // default value; writing the fields directly raises no CustomFacialRetouchLevel
                // notification.
                m_CustomFacialRetouchLevel = new FacialRetouchLevel[m_FaceCount];
                m_LastCustomFacialRetouch = new FacialRetouchLevel[m_FaceCount];
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown; if the filter itself throws, the face
                // fields keep their previous values.
                LoggerManager.Write(ex.ToString(), LoggingLevel.Error, LogCategory.Edit, this);
            }
        }

        /// <summary>
        /// Restores pre-detection state so the next GetFaceData detects again; only SelectedFace
        /// goes through a property and so may raise a notification.
        /// </summary>
        public void ClearFaceData()
        {
            m_FacePoints = null;
            m_CustomFacialRetouchLevel = null;
            m_LastCustomFacialRetouch = null;
            m_FaceCount = -1;
            SelectedFace = -1;
        }

        public int SelectFace(PointF point)
        {
            // Zero faces is an immediate miss that leaves SelectedFace as it was.
            if (m_FaceCount == 0)
            {
                return -1;
            }

            // Faces are tested in index order and the first containing polygon wins, so a point
            // inside overlapping faces 1 and 2 selects face 1.
            for (int i = 0; i < m_FaceCount; i++)
            {
                if (HitTest(m_FacePoints[i], point))
                {
                    SelectedFace = i;
                    return SelectedFace;
                }
            }
            // A miss clears any earlier selection.
            SelectedFace = -1;
            return SelectedFace;
        }

        public void ResetSelectedFace()
        {
            SelectedFace = -1;
        }

        public void SetDefaultFacialRetouch()
        {
            // Calling this twice before ResumeFacialRetouch overwrites the saved levels with
            // Medium, so the restore then yields Medium.
            SelectedFace = -1;

            for (int i = 0; i < m_FaceCount; i++)
            {
                m_LastCustomFacialRetouch[i] = m_CustomFacialRetouchLevel[i];
                m_CustomFacialRetouchLevel[i] = FacialRetouchLevel.Medium;
            }
        }

        public void ResumeFacialRetouch()
        {
            // Copies the saved levels back one by one and leaves the saved copy intact, so the
            // restore can be repeated; no notification is raised.
            for (int i = 0; i < m_FaceCount; i++)
            {
                m_CustomFacialRetouchLevel[i] = m_LastCustomFacialRetouch[i];
            }
        }

        #region private methods
        private bool HitTest(PointF[] polygonCorners, PointF mousePosition)
        {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            // AddLines joins the corners into one figure, and the Region built from the path
            // covers the area it encloses, so IsVisible reports whether the point lies inside the
            // face outline.
            path.AddLines(polygonCorners);
            Region rg = new Region(path);
            if (rg.IsVisible(mousePosition))
            {
                return true;
            }
            return false;
        }
        #endregion
        #endregion
        #region ICloneable Members

        public object Clone()
        {
            return CloneData();
        }

        public EditData CloneData()
        {
            EditData newData = new EditData();

            // Entries are added straight to the clone's dictionary, bypassing the setters, so no
            // notifications are raised for them.
            foreach (KeyValuePair<string, object> pair in m_Parameters)
            {
                newData.m_Parameters.Add(pair.Key, pair.Value);
            }
            if (CustomFacialRetouchLevel != null)
            {
                // Assigning through the property first makes its setter allocate newData's saved
                // array at the same length; the two Array.Copy calls then fill the new live array
                // and that saved array, so this order cannot be swapped.
                newData.CustomFacialRetouchLevel = new FacialRetouchLevel[CustomFacialRetouchLevel.Length];
                Array.Copy(m_CustomFacialRetouchLevel, newData.CustomFacialRetouchLevel, m_CustomFacialRetouchLevel.Length);
                Array.Copy(m_LastCustomFacialRetouch, newData.m_LastCustomFacialRetouch, m_LastCustomFacialRetouch.Length);
            }
            if (FacePoints != null)
            {
                newData.FacePoints = new PointF[FacePoints.Length][];
                // Array.Copy copies only the outer array, so each face's PointF[] is shared
                // between the source and the clone.
                Array.Copy(FacePoints, newData.FacePoints, FacePoints.Length);
            }
            newData.FaceCount = FaceCount;
            // Selection is copied after the level arrays, so the clone selects the same index
            // within arrays of matching length.
            newData.SelectedFace = SelectedFace;

            return newData;
        }
        #endregion
    }
}
