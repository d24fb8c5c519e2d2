namespace Miraren.Analytics;

/// <summary>
/// Values are explicit, so reordering members keeps them. New events take the next free number, 29.
/// </summary>
public enum SkyAdjustEvent
{
	// Special System Events
	CustomEvent = 0,
	OnLoaded = 1,

	AdView_All = 2,
	AdECPMThreshold = 3,

	// Ad Lifetime Revenue Thresholds
	RevThresholdRv001 =  4,
	RevThresholdRv003 =  5,
	RevThresholdRv006 =  6,

	// Ad Revenue from Lifetime
	AdRevLifetime001 = 7,
	AdRevLifetime002 = 8,
	AdRevLifetime003 = 9,

	// Ad Revenue from First 24 Hours
	After24HrsAdRev001 = 10,
	After24HrsAdRev002 = 11,
	After24HrsAdRev003 = 12,

	// New Core KPI
	TutorialComplete = 13,          
	TutorialStepComplete = 14,      

	// Business KPI
	QuestCompleted = 15,
	HouseCompleted = 16,			
	HouseDecorUnlocked = 17,        
	ResourceGained = 18,            
	ResourceSpent = 19,             
	PrestigeBig = 20,               
	PrestigeSmall = 21,             
	PrestigeAny = 22,               
	YardPurchasedDecor = 23,        
	FirstPurchase = 24,				
	NetRevPurchase = 25,
	SdkPurchaseNoRev = 26,
	SdkAeoPurchaseEst = 27,
	SdkAeoPurchaseEst2x = 28,
}
