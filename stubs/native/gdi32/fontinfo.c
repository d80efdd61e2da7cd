/* Stand-in for gdi32.dll GetFontLanguageInfo (Windows only), as 015's Font dialog asks it of each
   installed font family. The fonts here are drawn by libgdiplus without Windows' glyph
   processing, so no GCP_* flag applies: 0, as Windows answers for a plain font. */
int GetFontLanguageInfo(void *hdc)
{
    (void)hdc;
    return 0;
}
