/*
 * Declares an empty AudioComponent subclass that adds no members.
 */
using UnityEngine;

public class NullOfPanel : AudioComponent
{
}
