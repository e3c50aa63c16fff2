using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What AdView shows: the background colour, which list to use (Type 0 is the store's own list),
/// the promoted app IDs for each store, and one ADItemMessage for each app.
/// </summary>
public class AdMessage
{
    public Color32 BGColor;
    public int Type;
    public List<int> AppleList = new List<int>();
    public List<int> GoogleList = new List<int>();
    public List<int> AmazonList = new List<int>();
    public List<int> HuaWeiList = new List<int>();
    public List<ADItemMessage> ADItemMessages = new List<ADItemMessage>();
}
