/*
 * Packages one selection change as event data: an identifier, a rectangle, an angle and the
 * SelectionFrame.ChangeMode kind of change, all fixed in the constructor and readable only through
 * getters.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Velneto.LorsaTix.UI
{
   public class SelectionChangedEventArgs : EventArgs
   {
      private String m_strSelectionID;
      private Rectangle m_rectangle;
      private float m_fAngle;
      private SelectionFrame.ChangeMode m_changemode;

      /// <summary>
      /// Stores the arguments as given, without checks, so a null ID or an empty rectangle reaches
      /// handlers unchanged.
      /// </summary>
      public SelectionChangedEventArgs(String a_strID, Rectangle a_rectangle, float a_fAngle, SelectionFrame.ChangeMode a_changemode)
      {
         m_strSelectionID = a_strID;
         m_rectangle = a_rectangle;
         m_fAngle = a_fAngle;
         m_changemode = a_changemode;		
      }

      public String SelectionID
      {
         get {return m_strSelectionID;}
      }

      public Rectangle Rectangle
      {
         get {return m_rectangle;}
      }

      public float Angle
      {
         get {return m_fAngle;}
      }

      public SelectionFrame.ChangeMode TypeOfChange
      {
         get {return m_changemode;}
      }
   }
}
