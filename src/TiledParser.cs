using System.Collections.Generic;
using System.Linq;
using System.Xml;

/// <summary>
/// Reads a Tiled map saved as TMX, its layers CSV-encoded.
/// </summary>
public class TiledParser
{
	public int terrainWidth;
	public int terrainHeight;
	/// <summary>
	/// One list per layer in file order, each holding its cells row by row.
	/// </summary>
	public List<List<TerrainTile>> terrainTiles = new();

	public TiledParser(string data) {
		XmlDocument document = new XmlDocument();
		document.LoadXml(data);
		XmlElement map = document.DocumentElement;
		terrainWidth = int.Parse(map.GetAttribute("width"));
		terrainHeight = int.Parse(map.GetAttribute("height"));

		foreach (XmlNode layer_data in map.SelectNodes("layer/data")) {
			terrainTiles.Add(layer_data.InnerText
				.Split(',')
				.Select(global_tile_id => new TerrainTile(uint.Parse(global_tile_id.Trim())))
				.ToList());
		}
	}
}
