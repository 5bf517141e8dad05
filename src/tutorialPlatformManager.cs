// Manages the creation of the platforms for the tutorial mode
using UnityEngine;
using System.Collections.Generic;

public class tutorialPlatformManager : MonoBehaviour
{
	/// <summary>
	/// This is set in Start, so it is null until Start has run.
	/// </summary>
	public static tutorialPlatformManager instance;
	
	public platformController platformPrefab;

	/// <summary>
	/// Holds the tutorial layout in play order. The list index, not the variable name, is what
	/// createIntialPlatforms passes to createTutorialPlatform.
	/// </summary>
	private List<platformController.preConfiguredPlatform> platformsArray = new List<platformController.preConfiguredPlatform>(14);

	void Start()
	{ 
		instance = this;

		// need first ever platform, just use the start platform
		platformController.preConfiguredPlatform first = roundController.instance.getStartPlatform();
		// Entry 0 reuses the round's normal start platform, and the tutorial entries follow it.
		platformsArray.Add(first);

		//jumping and dash
		platformController.preConfiguredPlatform platform1 = new platformController.preConfiguredPlatform();
			// resetToCurrentStage compares the stage distance against position.x, and position.y
			// becomes the height used when play resumes on this entry.
			platform1.position = new Vector2(22.0f, 1.0f);
			// Each number indexes objectRecycleManager.sectionMiddlePrefabs, and
			// calculatePlatformWidth adds up the widths of those prefabs.
			platform1.sectionList = new List<int>(){
				3
			};			
		platformsArray.Add(platform1);

		//heavy jump
		platformController.preConfiguredPlatform platform2 = new platformController.preConfiguredPlatform();
			platform2.position = new Vector2(32.0f, 3.5f);
			platform2.sectionList = new List<int>(){
				5
			};		
		platformsArray.Add(platform2);

		// shield and special
		platformController.preConfiguredPlatform platform3 = new platformController.preConfiguredPlatform();
			platform3.position = new Vector2(40.0f, 2.0f);
			platform3.sectionList = new List<int>(){
				6,1
			};
		platformsArray.Add(platform3);

		//attack
		platformController.preConfiguredPlatform platform4 = new platformController.preConfiguredPlatform();
			platform4.position = new Vector2(56.5f, 1.5f);
			// An empty section list gives this entry only the base width of 2 in
			// calculatePlatformWidth.
			platform4.sectionList = new List<int>(0){
				//nothing
			};
		platformsArray.Add(platform4);

		//hazard
		platformController.preConfiguredPlatform platform5 = new platformController.preConfiguredPlatform();
			platform5.position = new Vector2(63.0f, 2.0f);
			platform5.sectionList = new List<int>(){
				1, 2, 3, 1, 3, 4, 4
			};
			// Each hazard pairs a type with a float value. Hazards are stored in the order they
			// are added and are not sorted, as platform13 shows by listing 10 before 8.
			platform5.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 13f));
			platform5.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 21f));
			platform5.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 32f));
		platformsArray.Add(platform5);

		// potions
		platformController.preConfiguredPlatform platform6 = new platformController.preConfiguredPlatform();
			platform6.position = new Vector2(108.0f, 2.0f);
			platform6.sectionList = new List<int>(){
				1, 6, 2
			};
			platform6.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 8f));
			platform6.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 13f));
		platformsArray.Add(platform6);

		//firespin
		platformController.preConfiguredPlatform platform7 = new platformController.preConfiguredPlatform();
			platform7.position = new Vector2(131.0f, 2.0f);
			platform7.sectionList = new List<int>(){
				2, 2, 4
			};
			platform7.itemsList.Add( new platformController.platformItemsList( itemController.itemTypes.brain, 7f));
		platformsArray.Add(platform7);

		//leap of faith
		platformController.preConfiguredPlatform platform8 = new platformController.preConfiguredPlatform();
			platform8.position = new Vector2(154.0f, 3.0f);
			platform8.sectionList = new List<int>(){
				2, 3, 1
			};
			platform8.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 8f));
			platform8.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 11f));
			platform8.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 16f));
			platform8.itemsList.Add( new platformController.platformItemsList( itemController.itemTypes.brain, 6f));
			platform8.itemsList.Add( new platformController.platformItemsList( itemController.itemTypes.brain, 14f));
		platformsArray.Add(platform8);
		
		//barrel
		platformController.preConfiguredPlatform platform9 = new platformController.preConfiguredPlatform();
			platform9.position = new Vector2(179.0f, 1.5f);
			platform9.sectionList = new List<int>(){
				1
			};
			platform9.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 6f));
			platform9.itemsList.Add( new platformController.platformItemsList( itemController.itemTypes.brain, -1f));
		platformsArray.Add(platform9);
		
		//rolling hazards
		platformController.preConfiguredPlatform platform10 = new platformController.preConfiguredPlatform();
			platform10.position = new Vector2(194.0f, 2.5f);
			platform10.sectionList = new List<int>(){
				2, 5
			};
			platform10.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 2f));
			platform10.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 4f));
			platform10.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 6f));
			platform10.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 7f));
		platformsArray.Add(platform10);

		//fire ring
		platformController.preConfiguredPlatform platform11 = new platformController.preConfiguredPlatform();
			platform11.position = new Vector2(209.0f, 1.5f);
			platform11.sectionList = new List<int>(){
				4, 6, 2
			};
			platform11.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 8f));
			platform11.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 10f));
			platform11.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 12f));
			platform11.itemsList.Add( new platformController.platformItemsList( itemController.itemTypes.brain, 6f));
		platformsArray.Add(platform11);
		
		//multiple hazards
		platformController.preConfiguredPlatform platform12 = new platformController.preConfiguredPlatform();
			platform12.position = new Vector2(228.0f, 2.0f);
			platform12.sectionList = new List<int>(){
				4, 2, 2
			};
			platform12.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 4f));
			platform12.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 8f));
		platformsArray.Add(platform12);
		
		//hazards and stairs down
		platformController.preConfiguredPlatform platform13 = new platformController.preConfiguredPlatform();
			platform13.position = new Vector2(251.0f, 1.0f);
			platform13.sectionList = new List<int>(){
				3, 4, 6, 8
			};
			platform13.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 6f));
			platform13.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 10f));
			platform13.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 8f));
		platformsArray.Add(platform13);
		
		//gear
		platformController.preConfiguredPlatform platform20 = new platformController.preConfiguredPlatform();
			// This is added after platform13, so it is index 14 despite its name. platform19 and
			// platform29 follow as 15 and 16, for 17 entries in all.
			platform20.position = new Vector2(278.0f, 2.0f);
			platform20.sectionList = new List<int>(){
				2, 5
			};
			platform20.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 2f));
			platform20.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 4f));
			platform20.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 7f));
		platformsArray.Add(platform20);
		
		// end of durations
		platformController.preConfiguredPlatform platform19 = new platformController.preConfiguredPlatform();
			platform19.position = new Vector2(293f, 3.0f);
			platform19.sectionList = new List<int>(){
				5, 2, 2, 3, 2
			};
			platform19.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 6f));
			platform19.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 18f));
			platform19.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 20f));
		platformsArray.Add(platform19);

		// an actual platform
		platformController.preConfiguredPlatform platform29 = new platformController.preConfiguredPlatform();
			platform29.position = new Vector2(324f, 1.5f);
			platform29.sectionList = new List<int>(){
				4, 3, 1
			};
			platform29.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.rock, 4f));
			platform29.hazardsList.Add( new platformController.platformHazardsList( hazardController.hazardTypes.cactus, 5f));
		platformsArray.Add(platform29);
		
		// The list must be complete before createIntialPlatforms reads entries from it.
		SetupEventSubscriptions();
		createIntialPlatforms();
		calculatePlatformWidth(platformsArray[0].sectionList);
	}
	
	private void SetupEventSubscriptions()
	{
		EventManager.OnPlayerDie += OnPlayerDieTutPlats;
	}
	
	private void createIntialPlatforms()
	{
        // The parameterless form always builds from entry 0.
        createIntialPlatforms(0);
	}

    public void createIntialPlatforms(int startIndex)
    {
        // The round's active platforms are rebuilt in place, and empty slots get new instances.
        List<platformController> addPlatforms = roundController.instance.getActivePlatforms();
        // Layout begins at the current stage distance, or at 0 when no tutorialStageManager
        // exists.
        float DistanceFromstart = (tutorialStageManager.instance != null ? tutorialStageManager.instance.getCurrentStageDistance() : 0);
        // This is the section count for the plain platforms placed once the tutorial layout runs
        // out.
        int minPlatformWidth = 4;

        float nextPosition = DistanceFromstart;
        // Carries the height of the last tutorial entry used, so plain platforms after the layout
        // continue at that height. It stays 0 if the first slot is already past the end.
        float yPosValue = 0f;

        // The slot count is the active list's Capacity, not its Count, so slots beyond the current
        // platforms get new instances.
        for (int i = 0; i < addPlatforms.Capacity; i++)
        {
            // Slot i shows layout entry startIndex + i. With startIndex 15, entries 15 and 16 fill
            // the first two slots and plain platforms fill the rest.
            int dataArrayIndex = startIndex + i;

            // could not grab this index platform, so create new one
            if (addPlatforms.Count == i)
            {
                platformController platformInstance = (platformController)(Object.Instantiate(platformPrefab));
                platformInstance.name = "tutorial_platformController_" + i;
                platformInstance.SetRoundCtrl(roundController.instance);
                platformInstance.SetGameCtrl(gameController.instance);
                platformInstance.runningInTutorialMode = true;
                // The width step at the end of the loop reads addPlatforms[i], so this relies on
                // the registration adding the instance to the list returned by getActivePlatforms.
                roundController.instance.addPLatformsToRoundPLatform(platformInstance);

                if (checkReachedEnd(dataArrayIndex))
                {
                    // Past the layout, this places a plain platform at the running x position and
                    // the last height.
                    platformInstance.createPlatform(new Vector2(nextPosition, yPosValue), minPlatformWidth);
                }
                else
                {
                    yPosValue = platformsArray[dataArrayIndex].position.y;
                    platformInstance.createTutorialPlatform(dataArrayIndex);
                }

            }// grab the old pre created platform
            else
            {
                if (checkReachedEnd(dataArrayIndex))
                {
                    addPlatforms[i].createPlatform(new Vector2(nextPosition, yPosValue), minPlatformWidth);
                }
                else
                {
                    yPosValue = platformsArray[dataArrayIndex].position.y;
                    // Reused platforms get the tutorial flag set before they are rebuilt, just as
                    // new ones do.
                    addPlatforms[i].runningInTutorialMode = true;
                    addPlatforms[i].createTutorialPlatform(dataArrayIndex);
                }
            }
            // Advances the x position by this platform's width plus the round spacing. Only the
            // createPlatform calls above take this position.
            nextPosition += addPlatforms[i].platformWidth + roundController.instance.platformSpacing;
        }
    }

	public platformController.preConfiguredPlatform collectPlatformData(int index){
		// The index must lie between 0 and Count - 1, the range checkReachedEnd treats as inside
		// the layout, because List indexing throws otherwise.
		return platformsArray[index];
	}

    public bool checkStageResetBeyondPlatforms()
    {
        float DistanceFromstart = tutorialStageManager.instance.getCurrentStageDistance();
        // The layout ends at the last entry's x plus its computed width. For example, x 324 with a
        // width of 22 ends at 346, so any stage distance past 346 returns true.
        float calcLastWidth = calculatePlatformWidth(platformsArray[platformsArray.Count - 1].sectionList);
        if (platformsArray[platformsArray.Count - 1].position.x + calcLastWidth < DistanceFromstart)
        {
            return true;
        }
        return false;
    }
    public bool checkReachedEnd(int platformsIndex)
    {
        // Returns true for any index past the last entry, here 17 or more. Only the upper end is
        // tested.
        if (platformsIndex > platformsArray.Count - 1)
        {
            return true;
        }
        return false;
    }

	public int recyclePlatformToNext( ) {
		//find the next index in the platforms array
		List<platformController> addPlatforms = roundController.instance.getActivePlatforms ();
		// This is read before recycling, so the new index is one past the entry shown by the
		// platform currently at the end of the active list.
		int newIndex = addPlatforms [addPlatforms.Count - 1].platformArrayIndex + 1;
		
		// grab the platform at the beginning of the active platforms and move it to the end
		roundController.instance.recycleTutorialPlatform ();
		
		return newIndex;
	}
	
	//redraw a portion of the map at the current tutorial button press - Not very smart function. bad placement here - should of been in the roundController
	public Vector3 resetToCurrentStage(){
		float DistanceFromstart = tutorialStageManager.instance.getCurrentStageDistance();

        // Beyond the layout no platforms are rebuilt, and the returned height is 0.
        if (checkStageResetBeyondPlatforms())
        {
            return new Vector3(0, 0, DistanceFromstart);
        }
        else
        {
            int resumePos = 0;
            // Finds the entry whose span [x, x + width) contains the stage distance. The loop does
            // not stop at a match, so if spans overlap the last match wins, and with no match
            // resumePos stays 0.
            for (int i = 0; i < platformsArray.Count; i++)
            {
                float calcLastWidth = calculatePlatformWidth(platformsArray[i].sectionList);
                if (DistanceFromstart >= platformsArray[i].position.x && DistanceFromstart < platformsArray[i].position.x + calcLastWidth)
                {
                    resumePos = i;
                }
            }

            // create new platforms - very similar to roundstart create platform
            createIntialPlatforms(resumePos);

            // Returned as (0, entry height, stage distance), so the z component carries the
            // distance.
            return new Vector3(0, platformsArray[resumePos].position.y, DistanceFromstart);
        }

	}
	
	
	
	/// <summary>
	/// CalculatePlatformWidth
	/// </summary>
	/// <param name="sections">The section list of the platform you need to calculate the width for</param>
	private float calculatePlatformWidth(List<int> sections)
	{ 
		// Every section number must be a valid index into this prefab array.
		GameObject[] storingSectionData = objectRecycleManager.instance.sectionMiddlePrefabs;
		// Width starts at 2 before any section is added. An empty list gives 2, and sections 4, 3,
		// 1 give 2 plus the three prefab widths.
		float tempWidth = 2.0f;
		
		// Calculate the total width of a section
		for (int i = 0; i < sections.Count; i++)
		{
			// Null prefab slots add nothing, and a repeated section number adds its width each
			// time it appears.
			if (storingSectionData[sections[i]] != null)
			{
				sectionController sections_section = (sectionController)storingSectionData[sections[i]].transform.GetComponent(typeof(sectionController));
				tempWidth += sections_section.width;
			}
		}
		
		return tempWidth;
	}
	
	// events
	private void OnPlayerDieTutPlats()
	{
	}
}
