/*
 * Base class for a menu list button. Each instance holds its own display flags and layout rects,
 * plus a Buttons list of sibling buttons that the helpers act on. Subclasses supply DisplayButton,
 * and the helpers clear flags across the list, set one button's flags from its bought state, and
 * look buttons up by Id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class MenuListButton
{
    [System.Serializable]
    public class ButtonInfo
    {
        public Rect backgroundRect;
        public Rect nameRect;
    }

    public string Id { get; set; }
    public string Name { get; set; }
    public bool IsChecked { get; private set; }
    public bool IsBought { get; set; }
    public bool IsSelected { get; set; }
    public string Description { get; protected set; }
    public Texture2D ButtonBackground { get; set; }
    public GUISkin MenuSkin { get; set; }
    /// <summary>
    /// CheckedInfo is paired with Info: the series layout adds the difference between their
    /// background heights for each checked button.
    /// </summary>
    public ButtonInfo Info { get; set; }
    public ButtonInfo CheckedInfo { get; set; }
    public Font ButtonNameFont { get; set; }
    public List<MenuListButton> Buttons { get; protected set; }
    public abstract void DisplayButton (float padding, bool handleTap);

    public void UncheckAll ()
    {
        foreach (MenuListButton button in Buttons)
        {
            button.IsChecked = false;
        }
    }

    public void UnselectAll ()
    {
        foreach (MenuListButton button in Buttons)
        {
            button.IsSelected = false;
        }
    }

    /// <summary>
    /// A bought button is always forced to unchecked. Any other button toggles, so two calls on an
    /// unbought button bring it back to where it started.
    /// </summary>
    public void SetChecked (MenuListButton button)
    {
        bool prevValue = button.IsChecked;
        if (button.IsBought)
        {
            button.IsChecked = false;
        }
        else
        {
            button.IsChecked = !prevValue;
        }
    }

    /// <summary>
    /// Selection copies IsBought, so an unbought button ends up unselected whatever it was before.
    /// </summary>
    public void SetSelected (MenuListButton button)
    {
        button.IsSelected = button.IsBought;
    }

    /// <summary>
    /// Returns the first match in Buttons, so with duplicate ids the earliest button wins. An id
    /// with no match makes First throw InvalidOperationException.
    /// </summary>
    private MenuListButton GetButtonById (string id)
    {
        return Buttons.Where (button => button.Id == id).First ();
    }

    /// <summary>
    /// The result keeps the order of ids, and a repeated id yields the same button twice.
    /// </summary>
    public List<MenuListButton> GetButtonsById (List<string> ids)
    {
        return ids.Select (id => GetButtonById (id)).ToList ();
    }

    public List<MenuListButton> GetNonBoughtButtonsById (List<string> ids)
    {
        return GetButtonsById (ids).Where (button => !button.IsBought).ToList ();
    }
}
