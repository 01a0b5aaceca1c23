/*
 * Holds a property id, its integer value, and its creation and update times.
 */
using System;

[Serializable]
public class UserPropertyInfo
{
    public int propertyID;
    public int value;
    public DateTime createTime;
    public DateTime updateTime;

    public UserPropertyInfo()
    {
    }
}
