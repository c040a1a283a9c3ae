/*
 * Shows a public field of any component, found through reflection by component type name and field
 * name on every refresh.
 */
using UnityEngine;

public class DisplayAnyVar : Display 
{
    public string className;
    public string fieldName;

    private object _class;
    
    protected override void CacheSource()
    {
        // GetComponent by name gives null when source has no such component.
        _class = source.GetComponent(className);
    }

    protected override void GetAndRewrite()
    {
        text.text = prefix + _class.GetType().GetField(fieldName).GetValue(_class).ToString() + postfix;
    }

    protected override void GetAndFormat()
    {
        text.text = string.Format(
            defaultText,
            prefix + _class.GetType().GetField(fieldName).GetValue(_class).ToString() + postfix
        );
    }
}
