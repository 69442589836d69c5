/*
 * MenuButton subclass that adds no members and behaves as MenuButton.
 */
using UnityEngine;

public class ColoredMenuButton : MenuButton
{

}
