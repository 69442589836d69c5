/*
 * A VerticalRoller under its own component name, adding no members.
 */
using UnityEngine;

public class PlayerBoxRoller : VerticalRoller {
}
