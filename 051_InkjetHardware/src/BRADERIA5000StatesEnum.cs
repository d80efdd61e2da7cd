/*
 * Names the device states as consecutive unsigned values 0 through 18, with no gaps or shared
 * values. A table indexed by state therefore needs 19 entries, and a UInt32 read from elsewhere
 * can be cast to this enum without conversion.
 */
namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000StatesEnum : uint
	{
		kBRADERIA5000_StateUnknown = 0,
		kBRADERIA5000_StateIdle = 1,
		kBRADERIA5000_StateCanceling = 2,
		kBRADERIA5000_StatePaused = 3,
		kBRADERIA5000_StatePrinting = 4,
		kBRADERIA5000_StateBusyPrinting = 5,
		kBRADERIA5000_StateBusyCopying = 6,
		kBRADERIA5000_StateBusySendingFax = 7,
		kBRADERIA5000_StateBusyReceivingFax = 8,
		kBRADERIA5000_StateBusyScanning = 9,
		kBRADERIA5000_StateBusyMaintenance = 10,
		kBRADERIA5000_StateBusyCameraActive = 11,
		kBRADERIA5000_StateStandbyMode = 12,
		kBRADERIA5000_StateInitializing = 13,
		kBRADERIA5000_StateNotResponding = 14,
		kBRADERIA5000_StatePausedForDuplex = 15,
		kBRADERIA5000_StateSpooling = 16,
		kBRADERIA5000_StateConnecting = 17,
		kBRADERIA5000_StateUpgradingFW = 18
	};
}
