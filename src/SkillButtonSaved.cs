/*
 * XML save record pairing a skill button name with its purchase count. XmlSerializer needs the
 * empty constructor.
 */
using System.Xml.Serialization;

[XmlTypeAttribute("SkillButtonSaved")]
public class SkillButtonSaved
{
    [XmlElementAttribute("name")]
    public string name;
    [XmlElementAttribute("buyCount")]
    public int buyCount;

    public SkillButtonSaved()
    {
    }

    public SkillButtonSaved(string name, int buyCount)
    {
        this.name = name;
        this.buyCount = buyCount;
    }
}
