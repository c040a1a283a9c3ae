/*
 * ScriptableObject holding localized XML TextAssets. GetText finds the asset named by location,
 * parses it and returns the inner text of the root's owner/key child, or null if the asset, owner
 * or key is missing.
 */
using UnityEngine;

using System;
using System.Xml;

public class Language : ScriptableObject
{
    private const string _defaultLocation = "common";

    public TextAsset[] xmlList = new TextAsset[0];

    public string defaultLocation
    {
        get { return _defaultLocation; }
    }
    #region Public methods

    public void SetText( string owner, string key, string data, string xmlFile = _defaultLocation  )
    {

    }

    public string GetText( string owner, string key, string output = "", string location = _defaultLocation )
    {
        // The asset is re-parsed on every call, so each lookup costs a full XML load.
        TextAsset textAsset = FindTextAsset(location);
        if(textAsset != null){
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(textAsset.text);
            XmlNode rootNode = xmlDoc.DocumentElement;
            // owner and key are used as XPath relative to the document element, e.g. owner
            // "PlayButton" with key "Voc_0" selects the Voc_0 element inside PlayButton under the
            // root.
            XmlNode ownerNode = rootNode.SelectSingleNode( owner );
            if(ownerNode != null){
                XmlNode keyNode = ownerNode.SelectSingleNode ( key );
                if(keyNode != null){
                    return( keyNode.InnerText );
                }
            }
        }
        return null;
    }
    
    public void DelText( string owner, string location = _defaultLocation, string key = null )
    {

    }

    public void SetResource( UnityEngine.Object res, string location = _defaultLocation )
    {
        return;
    }
    
    public T GetResource<T>( UnityEngine.Object res, string location = _defaultLocation ) where T : UnityEngine.Object 
    {
        return null;
    }
    
    public void DelResource (  UnityEngine.Object res, string location = _defaultLocation )
    {

    }

    #endregion

    #region Private methods

    /// <summary>
    /// Returns the first asset in xmlList whose name equals name, or null.
    /// </summary>
    private TextAsset FindTextAsset(string name)
    {
        foreach (TextAsset textAsset in xmlList)
        {
            if (textAsset.name == name){
                return textAsset;
            }
        }
        return null;
    }
    private string ReadXML()
    {
        return null;
    }
    #endregion
}
