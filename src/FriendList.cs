/*
 * Holds inspector-assigned labels, a background sprite and an alternate sprite name, with no
 * logic.
 */
using UnityEngine;

public class FriendList : MonoBehaviour
{
    public UILabel srNo;
    public UILabel name;
    public UILabel scoreLabel;
    public UISprite bgSprite;
    public string altSpriteName;
}
