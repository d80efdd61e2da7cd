/*
 * Contract for a source that returns a Manifest and saves one back.
 */
using Evdelix.Snowplow.Data;

namespace Evdelix.Snowplow.DataProvider
{
	public interface IDataProvider
	{
		Manifest GetSnowplowData();
		void SaveToManifest(Manifest snowplawData);		
	}
}
