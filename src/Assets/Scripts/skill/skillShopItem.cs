/*
 * Orders skill shop buttons by looking up each button's Skilldata through its skillCtrl and
 * skillType: one comparer uses unlockLevelTarget, the other uses requiredMadnessTier with
 * displaySortOrder as the tiebreak.
 */
using UnityEngine;
using System.Collections.Generic;

internal class SkillStageDisplayOrderComparer : IComparer<skillShopButton> 
{
	public SkillStageDisplayOrderComparer() {}
	
	public int Compare(skillShopButton bnt1, skillShopButton bnt2)
	{
		// Sort by unlock level ascending
		int result = 1;
		
		// If either button is null, no lookup is done and the result stays 1.
		if(bnt1 != null && bnt2 != null)
		{
			skillBaseClass.Skilldata skilldata1 = bnt1.skillCtrl.collectSkillDetails(bnt1.skillType);
			skillBaseClass.Skilldata skilldata2 = bnt2.skillCtrl.collectSkillDetails(bnt2.skillType);

			result = skilldata1.unlockLevelTarget.CompareTo(skilldata2.unlockLevelTarget);
		}
		
		return result;
	}
}

internal class SkillStageComparer : IComparer<skillShopButton> 
{
	public SkillStageComparer() {}
	
	public int Compare(skillShopButton bnt1, skillShopButton bnt2)
	{
		// Sort by required madness tier then display sort order, ascending
		int result = 1;
		
		if(bnt1 != null && bnt2 != null)
		{
			skillBaseClass.Skilldata skilldata1 = bnt1.skillCtrl.collectSkillDetails(bnt1.skillType);
			skillBaseClass.Skilldata skilldata2 = bnt2.skillCtrl.collectSkillDetails(bnt2.skillType);
			
			// Example: tiers 2 and 2 with sort orders 5 and 3 give 1, so the second button sorts
			// first; tiers 1 and 3 give -1 whatever the sort orders are.
			if (skilldata2.requiredMadnessTier == skilldata1.requiredMadnessTier)
			{
				result = skilldata1.displaySortOrder.CompareTo(skilldata2.displaySortOrder);
			}
			else
			{
				result = skilldata1.requiredMadnessTier.CompareTo(skilldata2.requiredMadnessTier);
			}
		}
		
		return result;
	}
}
