/*
 * Holds the VR flag and the per-animal unlock flags, which are saved in PlayerPrefs under each
 * animal's name. InitializeFirstGame must run first, since it allocates the flags. On first launch
 * it writes 0 for every name; otherwise it reloads them.
 */
using UnityEngine;
public class GlobalVariance
{
    public static bool gv3DVRMode;
    public static bool[] gvEnableAnimals;
    private static string[] gvAnimals = new string[] { "Whale", "Shark", "Seal", "Dolphin", "Jellyfish", "Manta", "Mosa", "Reserved1", "Reserved2" };

    public static void InitializeFirstGame()
    {
        gv3DVRMode = false;
        gvEnableAnimals = new bool[gvAnimals.Length];

		if( !PlayerPrefs.HasKey( "FirstGame" ) )
		{
			for( int i = 0; i < gvAnimals.Length; ++i )
			{
                PlayerPrefs.SetInt(gvAnimals[i], 0);

                gvEnableAnimals[i] = false;
            }
			PlayerPrefs.SetInt( "FirstGame", 0 );

        }
		else
		{
			for( int i = 0; i < gvAnimals.Length; ++i )
			{
				LoadAnimal( i );
			}
		}
	}
	
	public static void SaveAnimalOnOpened(int index)
	{
		gvEnableAnimals[index] = true;
		PlayerPrefs.SetInt(gvAnimals[index], 1);
	}

	public static void LoadAnimal(int index)
	{
		if( index >= gvEnableAnimals.Length )
			return;
		// Only a stored 1 counts as unlocked, so a missing key reads as locked.
		gvEnableAnimals[index] = PlayerPrefs.GetInt(gvAnimals[index]) == 1;
	}
}
