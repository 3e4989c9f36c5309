/*
 * Holds decision counts, combos, skill count and bonuses for this player and the enemy, with both
 * combo bonuses starting at 1.0. The serialization overrides write and read nothing.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class SyncParametor : NetworkBehaviour
{
    public int[] My_Decision_Count;

    [NonSerialized]
    public int Max_Combo;

    [NonSerialized]
    public int Skill_Count;

    public float My_Combo_Bounus = 1.0f;

    [NonSerialized]
    public int My_Brirolio_Bounus;

    public int[] Enemy_Decision_Count;

    [NonSerialized]
    public int Enemy_Max_Combo;

    public float Enemy_Combo_Bounus = 1.0f;

    private void UNetVersion() {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // Returning false reports that nothing was written.
        bool dirty = false;

        return dirty;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }
}
