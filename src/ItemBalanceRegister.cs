/*
 * Keeps a stored count per item key in GameManager's state dictionary. BalanceOf adds a zero entry
 * for an unknown key, AddOneOf relies on that before incrementing, and UseOneOf never goes below
 * zero.
 */
using UnityEngine;

public class ItemBalanceRegister {

    public static int BalanceOf(string ItemId)
    {
        GameState state = GameManager._instance.state;

        if (!state.itemBalance.ContainsKey(ItemId))
        {
            state.itemBalance.Add(ItemId, 0);
        }

        return state.itemBalance[ItemId];
    }

    public static void AddOneOf(string ItemId)
    {
        GameState state = GameManager._instance.state;
        BalanceOf(ItemId);

        state.itemBalance[ItemId]++;
    }

    public static int UseOneOf(string ItemId)
    {
        GameState state = GameManager._instance.state;

        // Expects the key to exist already; Item calls BalanceOf first.
        if (state.itemBalance[ItemId] > 0)
        {
            state.itemBalance[ItemId]--;
            return state.itemBalance[ItemId];
        }

        return -1;
    }
}
