/*
 * Turns a FamilyAction into its display name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Util : MonoBehaviour {

    /// <summary>
    /// Each current enum value has a case; any other value falls through the switch and returns an
    /// empty string.
    /// </summary>
    public static string ConvertActionToString(FamilyAction action)
    {
        string s = string.Empty;
        switch (action)
        {
            case FamilyAction.None:
                s = "None";
                break;

            case FamilyAction.Forage:
                s = "Forage";
                break;

            case FamilyAction.Build:
                s = "Build";
                break;

            case FamilyAction.Evangelize:
                s = "Evangelize";
                break;            
        }

        return s;
    }
}
