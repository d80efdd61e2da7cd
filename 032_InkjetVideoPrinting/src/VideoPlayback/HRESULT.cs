namespace Inkjet.VideoPrinting.VideoPlayback
{
    using System;

    /// <summary>
    /// Wrapper class for some result values.
    /// </summary>
    public static class HRESULT
    {
        /// <summary>
        /// Throw an exception if the HRESULT is a failure code.
        /// </summary>
        /// <param name="hr">The HRESULT to be processed.</param>
        public static void Check(int hr)
        {
            // Success is judged by the translated text, not by the sign of the code, so any code
            // whose text is not "D3D_OK" throws.
            string s = D3DRender.D3D_TranslateError(hr);
            if (s != "D3D_OK")
            {
                // The thrown message is the native error text, so callers see the description
                // rather than the numeric code.
                throw new Exception(s);
            }
        }
    }
}
