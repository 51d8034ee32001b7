/*
 * Keeps four groups of power objects (editors, weapons, physics, spawns) joined in one flat array
 * and keeps only the selected one active. curGP indexes that flat array, and curCat names the
 * group, whose slice starts at the summed lengths of the groups before it. Scroll input steps
 * within the current slice, and group buttons jump to or cycle through a slice. Each change calls
 * GPSwitch to activate the chosen object and deactivate the rest. CheckUnlocks grows editors by
 * level and rebuilds the flat array, and OnGUI shows the group and the selected name.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class GPSwaper : MonoBehaviour
{
	public GameObject[] editors;

	public GameObject[] weapons;

	public GameObject[] physics;

	public GameObject[] spawns;

	public GameObject[] editorsUnlocks;

	public GameObject[] weaponsUnlocks;

	public GameObject[] physicsUnlocks;

	public GameObject[] spawnsUnlocks;

	public int[] editorsUnlockLevels;

	public int[] weaponsUnlockLevels;

	public int[] physicsUnlockLevels;

	public int[] spawnsUnlockLevels;

	private GameObject[] gps;

	public int curGP;

	public int curCat;

	public int yOffset = 10;

	public int xOffset = 10;

	public GUISkin newSkin;

	public float deadZone = 1.5f;

	private string gpInfo;

	public virtual void Awake()
	{
		UpdatePowers();
		GPSwitch();
	}

	public virtual void UpdatePowers()
	{
		// This order fixes the slice offsets used in Update. Any change to a group array needs
		// this call again, or gps keeps the old contents.
		gps = editors.Concat(weapons).Concat(physics).Concat(spawns).ToArray();
	}

	/// <summary>
	/// Each editor power whose unlock level is reached is appended to editors, then the combined
	/// list is rebuilt.
	/// </summary>
	public virtual void CheckUnlocks(int level)
	{
		// Each grown copy is one longer than editors, with the unlocked power placed last; with
		// three editors it lands at index 3. An exactly matching level also sends a Notify
		// message, while a level already passed appends silently.
		for (int i = 0; i < editorsUnlockLevels.Length; i++)
		{
			int count = 0;
			if (editors.Length != 0)
				count = editors.Length;
			if (level > editorsUnlockLevels[i])
			{
				GameObject[] unlocked = new GameObject[count + 1];
				for (int j = 0; j < unlocked.Length; j++)
				{
					if (j == count)
					{
						MonoBehaviour.print("J2: " + j);
						MonoBehaviour.print(i);
						unlocked[j] = editorsUnlocks[i];
					}
					else
						unlocked[j] = editors[j];
				}
				editors = unlocked;
			}
			else
				if (level == editorsUnlockLevels[i])
			{
				GameObject[] unlocked = new GameObject[count + 1];
				transform.SendMessage("Notify", "GodPower Learned: " + editorsUnlocks[i].name);
				for (int j = 0; j < unlocked.Length; j++)
				{
					if (j == (unlocked.Length - 1))
						unlocked[j] = editorsUnlocks[i];
					else
						unlocked[j] = editors[j];
				}
				editors = unlocked;
			}
		}
		UpdatePowers();
	}

	public virtual void Update()
	{
		// Scrolling past the dead zone steps forward on a negative value and back on a positive
		// one, bounded by the current slice. With 2 editors and 3 weapons, the weapons slice is
		// indices 2 to 4.
		if (!(Input.GetAxis("Mouse ScrollWheel") >= -deadZone))
		{
			if (curCat == 0 && curGP < (editors.Length - 1))
			{
				curGP++;
			}
			if (curCat == 1 && curGP < (editors.Length + weapons.Length - 1))
			{
				curGP++;
			}
			if (curCat == 2 && curGP < (editors.Length + weapons.Length + physics.Length - 1))
			{
				curGP++;
			}
			if (curCat == 3 && curGP < (gps.Length - 1))
			{
				curGP++;
			}
			GPSwitch();
		}
		if (!(Input.GetAxis("Mouse ScrollWheel") <= deadZone))
		{
			if (curCat == 0 && curGP > 0)
			{
				curGP--;
			}
			if (curCat == 1 && curGP > editors.Length)
			{
				curGP--;
			}
			if (curCat == 2 && curGP > editors.Length + weapons.Length)
			{
				curGP--;
			}
			if (curCat == 3 && curGP > editors.Length + weapons.Length + physics.Length)
			{
				curGP--;
			}
			GPSwitch();
		}
		// A group button advances by one while inside that slice and short of its end; otherwise
		// it goes to the slice start, which also wraps from the last entry.
		if (Input.GetButtonDown("Editors"))
		{
			curCat = 0;
			if (curGP < (editors.Length - 1))
				curGP++;
			else
				curGP = 0;
			GPSwitch();
		}
		if (Input.GetButtonDown("Weapons"))
		{
			curCat = 1;
			if (curGP < (editors.Length + weapons.Length - 1) && (curGP >= editors.Length))
				curGP++;
			else
				curGP = editors.Length;
			GPSwitch();
		}
		if (Input.GetButtonDown("Physics"))
		{
			curCat = 2;
			if (curGP < (editors.Length + weapons.Length + physics.Length - 1) && (curGP >= (editors.Length + weapons.Length)))
				curGP++;
			else
				curGP = editors.Length + weapons.Length;
			GPSwitch();
		}
		if (Input.GetButtonDown("Spawns"))
		{
			curCat = 3;
			if (curGP < (((editors.Length + weapons.Length + physics.Length) + spawns.Length) - 1) && (curGP >= ((editors.Length + weapons.Length) + physics.Length)))
				curGP++;
			else
				curGP = editors.Length + weapons.Length + physics.Length;
			GPSwitch();
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = newSkin;
		// gps[curGP] is indexed directly, so curGP must stay within gps, and Awake must have built
		// it first.
		if (curCat == 0)
		{
			gpInfo = "Editors";
			gpInfo = gpInfo + "\n" + "GodPower: " + gps[curGP].name;
		}
		else
			if (curCat == 1)
		{
			gpInfo = "Weapons";
			gpInfo = gpInfo + "\n" + "GodPower: " + gps[curGP].name;
		}
		else
			if (curCat == 2)
		{
			gpInfo = "Physics";
			gpInfo = gpInfo + "\n" + "GodPower: " + gps[curGP].name;
		}
		else
			if (curCat == 3)
		{
			gpInfo = "Spawns";
			gpInfo = gpInfo + "\n" + "GodPower: " + gps[curGP].name;
		}
		GUI.Box(new Rect(5f, Screen.height - 45, 260f, 40f), gpInfo);
	}

	public virtual void GPSwitch()
	{
		int i;
		for (i = 0; i < gps.Length; i++)
		{
			if (i == curGP)
				gps[i].SetActiveRecursively(true);
			if (i != curGP)
				gps[i].SetActiveRecursively(false);
		}
	}

	public virtual void Main()
	{
	}
}
