/*
 * A Unity PropertyAttribute that carries a Type, set in its constructor, for a property drawer to
 * read.
 */
using UnityEngine;
using System;

public class BitMaskAttribute : PropertyAttribute
{
    public Type propType;

    public BitMaskAttribute(Type aType)
    {
        propType = aType;
    }
}
