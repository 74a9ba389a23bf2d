/*
 * Declares the two input control styles, hold or double tap, as a plain enum.
 */
using UnityEngine;

public enum ControlType { Hold, DoubleTap }
