/// <summary>
/// One cell of a Tiled layer: the tile's global id and Tiled's flip and rotation flags.
/// </summary>
public class TerrainTile
{
	private const uint FLIPPED_HORIZONTALLY_FLAG = 0x80000000;
	private const uint FLIPPED_VERTICALLY_FLAG = 0x40000000;
	private const uint ROTATED_HEXAGONAL_60_FLAG = 0x20000000;
	private const uint ROTATED_HEXAGONAL_120_FLAG = 0x10000000;

	/// <summary>
	/// Global tile id without the flag bits. 0 means an empty cell.
	/// </summary>
	public uint tileIdentifier;
	public bool flippedHorizontally;
	public bool flippedVertically;
	public bool hexagonalRotated60;
	public bool hexagonalRotated120;

	public TerrainTile(uint global_tile_id) {
		flippedHorizontally = (global_tile_id & FLIPPED_HORIZONTALLY_FLAG) != 0;
		flippedVertically = (global_tile_id & FLIPPED_VERTICALLY_FLAG) != 0;
		hexagonalRotated60 = (global_tile_id & ROTATED_HEXAGONAL_60_FLAG) != 0;
		hexagonalRotated120 = (global_tile_id & ROTATED_HEXAGONAL_120_FLAG) != 0;
		tileIdentifier = global_tile_id & ~(FLIPPED_HORIZONTALLY_FLAG | FLIPPED_VERTICALLY_FLAG | ROTATED_HEXAGONAL_60_FLAG | ROTATED_HEXAGONAL_120_FLAG);
	}
}
