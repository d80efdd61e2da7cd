/*
 * Stand-in for user32.dll's caret blink time (015 Inkjet.Editing TextPanel sets its caret timer
 * from it): the Windows default of 530 ms.
 */
unsigned int GetCaretBlinkTime(void) { return 530; }
