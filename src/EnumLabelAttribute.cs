using UnityEngine;

// Labels the elements of an inspector array with the names of an enum.
public class EnumLabelAttribute : PropertyAttribute
{
    public string[] names;

    public EnumLabelAttribute(System.Type enumType)
    {
        names = System.Enum.GetNames(enumType);
    }
}
