/*
 * Mouse event component whose events carry the clicked ColorMoverCell as their target.
 */
using UnityEngine;
using EduUtils.Events;

public class ColorMoverEvent : GenericMouseEvent<ColorMoverCell> { }
