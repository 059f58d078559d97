/*
 * Extends TiledLayer with overlap and sprite setup. setOverlap changes the vertical row step and
 * resizes the layer height to (cellHeight - overlap) * rows. setSpritesBehind gives paint the
 * sprites it draws row by row. setTilePriority hides the base method with the same per-cell
 * update.
 */
namespace javax.microedition.lcdui.game
{
	public class XTiledLayer:TiledLayer
	{
		public XTiledLayer(int columns, int rows, Image image, int tileWidth, int tileHeight):base(columns, rows, image, tileWidth, tileHeight)
		{
		}

		public int getOverlap()
		{
			return this.overlap;
		}

		public void  setOverlap(int overlap)
		{
			this.overlap = overlap;
			this.setWidth(this.cellWidth * this.columns);
			this.setHeight((this.cellHeight - this.overlap) * this.rows);
		}

		public void  setSpritesBehind(Sprite[] sprite)
		{
			this.sprites = sprite;
		}
		public new void  setTilePriority(int tile, byte priori)
		{
			if (this.grid == null)
				return ;

			for (int j = 0; j < this.grid.GetLength(0); j++)
			{
				for (int i = 0; i < this.grid.GetLength(1); i++)
				{
					if (this.grid[j, i] == tile)
					{
						this.priority[j, i] = priori;
					}
				}
			}
		}
	}
}
