/*
 * Holds a purchasable item's enum value, its ID string and separate Apple and Google product keys;
 * a second class stores only a character name.
 */
using UnityEngine;


public class IAPDefinition {

    public IAPItem Item;
    public string ID;

    public string KeyApple;
    public string KeyGoogle;

    public IAPDefinition( IAPItem item, string id, string keyApple, string keyGoogle ) {
        Item = item;
        ID = id;
        KeyApple = keyApple;
        KeyGoogle = keyGoogle;
    }
}

public class IAPDefinitionCharacter {

    public string Name;

    public IAPDefinitionCharacter( string name, string price ) {
        Name = name;
    }
}
