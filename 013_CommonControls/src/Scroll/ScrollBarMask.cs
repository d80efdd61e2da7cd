/*
 * Defines an empty control that never takes a tab stop, can take a transparent back colour and is
 * hidden from the property browser. Its window gets extra Win32 style bits when its handle is
 * created.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace CommonControls.Scroll {   
	[Browsable(false)]
	internal class ScrollBarMask : Control {     
          
		public ScrollBarMask() {
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			TabStop = false;
		}
          
		[Obfuscation(Exclude = true)]     
		private const int WS_EX_TOPMOST = 0x8;     
		[Obfuscation(Exclude = true)]     
		private const int WS_EX_TOOLWINDOW = 0x80;
		[Obfuscation(Exclude = true)]      
		private const int WS_CHILD = 0x40000000;     
		[Obfuscation(Exclude = true)]
		private const int WS_OVERLAPPED = 0x00000000;     
		[Obfuscation(Exclude = true)]     
		private const int WS_CLIPSIBLINGS = 0x04000000;     
		[Obfuscation(Exclude = true)]     
		private const int WS_VISIBLE = unchecked((int)0x10000000);
		
		[Obfuscation(Exclude = true)]    
		protected override CreateParams CreateParams {    
			[Obfuscation(Exclude = true)]    
			get {    
				CreateParams cp = base.CreateParams;    
				// ORs the visible, child and clip-siblings bits, and the topmost and tool-window
				// extended bits, into whatever base.CreateParams already set, so the base flags
				// are kept.
				cp.Style |= WS_VISIBLE | WS_CHILD | WS_OVERLAPPED | WS_CLIPSIBLINGS;    
				cp.ExStyle |= WS_EX_TOPMOST | WS_EX_TOOLWINDOW;    
				return cp;    
			}    
		}     
	}     
}
