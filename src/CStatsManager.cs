/*
 * Loads card, equipment, achievement and stats data from XML and exposes them, building a
 * purchasable equipment list and a house deck with repeated cards. Initialise must run before any
 * accessor. The list accessors return a new copy on each call, so callers can change the result
 * without altering the stored lists.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CStatsManager {
	
	#region Members/Accessors

	// all the card data loaded from xml
	static CardData mpCardData;

	static EquipmentData mpEquipmentData;
	
	static AchievementData  mpAchievementData;

    static StatsData        mpStatsData;

	// list containing all the cards we use during the game
	static List<StatsEquipmentBase>	mlEquipment;
	static List<StatsCardBase>      mlCardList;

    //Marksman lookup
    public static int[] mMarksmanLookup;

    #endregion

	#region Public Method

	public static void Initialise () {
		// first load card data
		mpCardData 			= CXMLManager.LoadXMLData<CardData>("cards", "XML/");
		mpEquipmentData 	= CXMLManager.LoadXMLData<EquipmentData>("equipment", "XML/");	
		mpAchievementData 	= CXMLManager.LoadXMLData<AchievementData>("achievements", "XML/");	
        mpStatsData         = CXMLManager.LoadXMLData<StatsData>("Stats", "XML/");

		// create our equipment list
		mlEquipment = new List<StatsEquipmentBase>();
		
        foreach (StatsObject Each in mpEquipmentData.Objects) {
			
			// we don't add medikits as they should not be purchaseable
			if (Each.Name != "Item_MediKit_Name") {
				mlEquipment.Add(Each);
			}
		}
		
		// load weapons data & add to our equipment list
        foreach (StatsWeapon Each in mpEquipmentData.Weapons) {
			mlEquipment.Add(Each);
		}
		
		mlCardList = new List<StatsCardBase>();
		
		// create the card lists
		DeckCreate(Data.Enemies);
		DeckCreate(Data.Others);
        DeckCreate(Data.Traps);
		
        // Indexed by dice roll minus one: a roll of 1 gives -2, rolls of 3 and 4 give 0, and a
        // roll of 6 gives 2.
        mMarksmanLookup = new int[6];
        mMarksmanLookup[0] = -2;
        mMarksmanLookup[1] = -1;
        mMarksmanLookup[2] = 0;
        mMarksmanLookup[3] = 0;
        mMarksmanLookup[4] = 1;
        mMarksmanLookup[5] = 2;

	}
	
	public static CardData Data {
		get { return mpCardData; }
	}
	
	public static Achievement [] Achievements {
		get { return mpAchievementData.Achievements; }
	}
    
    public static StatsData Stats {
        get { return mpStatsData; }
    }
	
	public static List<StatsEquipmentBase> GetEquipment {
		get { 
			List<StatsEquipmentBase> retVal = new List<StatsEquipmentBase>();
			retVal.AddRange(mlEquipment); 
			return retVal;
		}
	}
	
	public static List<StatsEquipmentBase> GetAllEquipment {
		get {
			List<StatsEquipmentBase> retVal = new List<StatsEquipmentBase>();
			
			retVal.AddRange(mpEquipmentData.Objects);
			retVal.AddRange(mpEquipmentData.Weapons);
			
			return retVal;
		}
	}
	
	public static List<StatsCardBase> AllHouseCards {
		get {
            List<StatsCardBase> retVal = new List<StatsCardBase>();
            retVal.AddRange(mlCardList);

            return retVal;
        }
    }

    public static int GetMarksmanValueFromDice(int diceRoll) {
        // Valid for rolls 1 to 6 only; a roll of 0 or 7 falls outside the array and throws
        // IndexOutOfRangeException.
        return mMarksmanLookup[diceRoll - 1];
    }

	public static StatsEquipmentType GetEquipmentTypeFromCode(string code) {
		// List.Find returns null when no equipment type has the given code.
		return mpEquipmentData.EquipmentTypes.Find(delegate(StatsEquipmentType e){
			return e.Code == code;
		});
	}
	
	public static StatsEquipmentBase GetEquipmentByName(string name) {
		// Searches the full list, so the medikit is found here, and a new list is built on each
		// call.
		return GetAllEquipment.Find(delegate(StatsEquipmentBase e) {
			return e.Name == name;
		});
	}
	

	public static void DeckCreate(StatsCardBase[] cardTemplates) {
		foreach(StatsCardBase Each in cardTemplates) {
			
			// A NumberAppearing of 3 adds the same template three times; a value of 0 or below
			// still adds one copy. Repeated entries are the same object.
			if (Each.NumberAppearing > 1) {
				for (int i=0; i < Each.NumberAppearing; i++) {
					mlCardList.Add(Each);
				}
			}
			else {
				mlCardList.Add(Each);
			}
		}
	}

	#endregion
	
	#region utils
	
	// some special utilities
	public static UnityEngine.Color GetColorFromText(string colorText) {
		// Expects at least three comma-separated numbers, with alpha fixed at 1; fewer parts throw
		// IndexOutOfRangeException.
		string [] splitText = colorText.Split(new char[] { ',' });
		float r = float.Parse(splitText[0]);
		float g = float.Parse(splitText[1]);
		float b = float.Parse(splitText[2]);
		
		return new Color(r, g, b, 1.0f);
	}
	
	#endregion
}
