/*
 * Holds a main text with a list of possible suffix strings.
 */
using System.Collections.Generic;

[System.Serializable]
public class TextNode {

    public string main;
    public List<string> randomSuffix = new List<string>();
}
