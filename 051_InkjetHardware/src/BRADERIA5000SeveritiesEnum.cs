namespace Inkjet.Hardware {
	// Leave these values 0-based. They are used as array indexes
	public enum BRADERIA5000SeveritiesEnum
	{
		/// <summary>
		/// Severities rise in seriousness, although the protocol problem comes last rather than in
		/// that order.
		/// </summary>
		kBRADERIA5000_SevNone = 0,
		kBRADERIA5000_SevWarning,			
		kBRADERIA5000_SevRecoverable_NoUserInteraction,	
		kBRADERIA5000_SevRecoverable_UserInteraction,	
		kBRADERIA5000_SevUnrecoverable_Resend,		
		kBRADERIA5000_SevCallService,		
		kBRADERIA5000_SevProtocolProblem	
	};
}
