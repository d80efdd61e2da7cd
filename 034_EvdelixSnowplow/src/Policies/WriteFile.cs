/*
 * A Policy whose Execute does nothing and always returns SNErrcode.None.
 */
using Evdelix.Snowplow.Data;

namespace Evdelix.Snowplow.Policies
{
	public class WriteFile:Policy
	{		
		public override SNErrcode Execute(Element ele, Command cmd)
		{
			SNErrcode ret = SNErrcode.None;
			
			return ret;
		}
	}
}
