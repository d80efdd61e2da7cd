// ErrorMessageForm is the name most callers use for the system error message box; it is the same
// form as SysDefaultFontErrorMessageForm (same static ShowErrorMessage overloads), so the name
// points there.
global using ErrorMessageForm = CommonControls.Forms.SysDefaultFontErrorMessageForm;
