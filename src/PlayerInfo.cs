/*
 * Holds a player's saved profile and converts it to and from an XML string using one shared
 * XmlSerializer built for PlayerInfo.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Collections.Generic;

[System.Serializable]
public class PlayerInfo {

	private static XmlSerializer serializer = new XmlSerializer(typeof(PlayerInfo));
	
	public List<Loadout> loadouts;
	public int rank, money, diamonds, xp, kills, deaths, wins, loses;
	public List<bool> haveWeapons;

    public string Serialize()
    {
        var stringBuilder = new StringBuilder();
        var writer = System.Xml.XmlWriter.Create(stringBuilder);
        // XmlSerializer writes public members, so the loadouts, the counters and haveWeapons all
        // go into the string.
        serializer.Serialize(writer, this);
        return stringBuilder.ToString();
    }

    public static PlayerInfo Deserialize(string serializedData)
    {
		var reader = new StringReader(serializedData);
        // Malformed XML makes Deserialize throw instead of returning null.
        return serializer.Deserialize(reader) as PlayerInfo;
    }
}
