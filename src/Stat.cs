/*
 * Holds one named stat whose current points are spent and refilled to base plus buff when the
 * base, the buff or the turn changes.
 */
using UnityEngine;
using System;

[Serializable]
public class Stat
{
	public static int HEALTH = 0;
	public static int ARMOR = 1;
	public static int MOVRANGE = 2;
	public static int ATKRANGE = 3;
	public static int ATTACK = 4;
	/// <summary>
	/// Count of the index constants above, 0 to 4.
	/// </summary>
	public static int SumStats=5;
	
	public string Name {
		get;
		private set;
	}
	[SerializeField]
	int		baseValue;
	public int	BaseValue { 
		get { return baseValue; }
		set { baseValue=value; currentPoints=GetMax(); }
	}

	[SerializeField]
	bool	buffable;
	public bool	Buffable { get { return buffable; } }

	int	buff;
	public int currentPoints;

	public Stat(string p_name)
    {
		Name=p_name;
	}
	public int GetMax()
	{
		return baseValue+buff;
	}
	public void BuffMe(int p_buff)
	{
		// Replaces any earlier buff rather than adding to it.
		buff=p_buff;
		currentPoints=GetMax();
	}

    public bool UsePoints(int pointsToUse)
    {

        if (pointsToUse <= currentPoints)
        {
            currentPoints -= pointsToUse;
            // Reaching exactly zero still deducts but returns false: 3 points, using 3, leaves 0
            // and returns false.
            if (currentPoints > 0)
                return true;
        }
        return false;
    }

    
	public void ResetAtTurnEnd()
	{ currentPoints = GetMax(); } 

}
