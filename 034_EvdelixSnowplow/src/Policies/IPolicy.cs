/*
 * Contract for one step run on an Element and Command, returning an SNErrcode.
 */
using Evdelix.Snowplow.Data;
using Evdelix.Snowplow;

namespace Evdelix.Snowplow.Policies
{
	public interface IPolicy
	{
		SNErrcode Execute(Element ele, Command cmd);
	}
}
