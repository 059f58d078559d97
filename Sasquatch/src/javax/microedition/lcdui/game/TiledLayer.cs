/*
 * Keeps a columns-by-rows grid of one-based tile indices, indexed [column, row], and paints it
 * from a tile-set image whose tiles run left to right, then top to bottom. Each paint works out
 * the visible block of cells from the clip and the layer position, then walks it row by row. For
 * each row it first draws the sprites in that row, then, for each column, the next row's
 * priority-1 cell and the current row's priority-0 cell. Tiles registered with setAnimatedTile
 * show a frame chosen by the cell's gridcounter entry, and rows are spaced cellHeight - overlap
 * apart.
 */
using System;

namespace javax.microedition.lcdui.game{

	public class TiledLayer:Layer
	{
		/// <summary>
		/// Shifts the tile model up one row and redraws the canvas onto itself one cell height
		/// higher.
		/// </summary>
		private void  copyUp()
		{
			for (int i = 0; i < endCol - startCol; i++)
			{
				for (int j = 1; j < endRow - startRow; j++)
				{
					this.bufferTile[i, j - 1] = this.bufferTile[i, j];
				}
			}
			bufferg.drawImage(buffer, 0, - this.cellHeight, Graphics.LEFT | Graphics.TOP);
		}
		private void  copyDown()
		{
			for (int i = 0; i < endCol - startCol; i++)
			{
				// Runs from the bottom so that each row takes the row above it before that row is
				// itself overwritten; the drawing loop below copies strip by strip in the same
				// order.
				for (int j = endRow - startRow - 1; j >= 1; j--)
				{
					this.bufferTile[i, j] = this.bufferTile[i, j - 1];
				}
			}
			for (int j = endRow - startRow - 1; j >= 1; j--)
			{
				bufferg.setClip(0, j * cellHeight, (endCol - startCol) * cellWidth, cellHeight);
				bufferg.drawImage(buffer, 0, this.cellHeight, Graphics.LEFT | Graphics.TOP);
			}
			bufferg.setClip(0, 0, buffer.getWidth(), buffer.getHeight());
		}

		private void  copyLeft()
		{
			for (int i = 0; i < endRow - startRow; i++)
			{
				for (int j = 1; j < endCol - startCol; j++)
				{
					this.bufferTile[j - 1, i] = this.bufferTile[j, i];
				}
			}
			bufferg.drawImage(buffer, - this.cellWidth, 0, Graphics.LEFT | Graphics.TOP);
		}
		private void  copyRight()
		{
			for (int i = 0; i < endRow - startRow; i++)
			{
				for (int j = endCol - startCol - 1; j >= 1; j--)
				{
					this.bufferTile[j, i] = this.bufferTile[j - 1, i];
				}
			}
			for (int j = endCol - startCol - 1; j >= 1; j--)
			{
				bufferg.setClip(j * cellWidth, 0, cellWidth, (endRow - startRow) * cellHeight);
				bufferg.drawImage(buffer, this.cellWidth, 0, Graphics.LEFT | Graphics.TOP);
			}
			bufferg.setClip(0, 0, buffer.getWidth(), buffer.getHeight());
		}
		
		public int rows;
		public int columns;
		
		// used for buffered painting
		private int numdrawcols, numdrawrows;
		
		/// <summary>
		/// Pixel size of one tile in the set; rows on screen step by cellHeight - overlap, which
		/// must stay positive because paint divides by it.
		/// </summary>
		public int cellWidth;
		public int cellHeight;
		// for transition::overlap-LayerManager without tiled sprites
		public int overlap;
		
		// array of sprites, behind tiled layer
		public Sprite[] sprites = null;
		
		// Array of tile names, the images for the tiles
		private Image tiles;
		
		// the pre-rendered canvas
		private static Image buffer;
		private Graphics bufferg;
		// the buffered tile that serves as a model to generate the canvas
		private byte[, ] bufferTile;
		
		// the actual data structure
		public byte[, ] grid;
		
		// the counter for animated tiles
		public byte[, ] gridcounter;
		// Array of priorities for cells
		public byte[, ] priority;
		
		// delta for overlap transition canvas
		private int deltaX;
		private int deltaY;

		private bool blockParity;

		/// <summary>
		/// Visible range of the previous paint, saved before startCol and startRow are recomputed.
		/// </summary>
		private int oldStartRow, oldStartCol;

		/// <summary>
		/// Visible block of the last paint, with the start inclusive and the end exclusive, and the
		/// end capped at columns or rows.
		/// </summary>
		private int startCol, endCol;
		private int startRow, endRow;
		
		/// <summary>
		/// Set when no tile image is given; paint then draws nothing.
		/// </summary>
		private bool dummy; // internal
		
		// stack to store animated Tiles
		private java.util.Stack animatedTiles;
		
	

		/// <summary>
		/// The three byte arrays start zeroed, so every cell is empty (index 0) with priority 0
		/// until set; numdrawcols of -1 makes the first paint size the visible block from its clip.
		/// </summary>
		public TiledLayer(int columns, int rows, Image image, int tileWidth, int tileHeight):base()
		{
			if (image != null)
			{
				this.dummy = false;
			}
			else
			{
				this.dummy = true;
			}
			
			this.overlap = 0;
			this.sprites = null;
			

			this.grid = new byte[columns, rows];
			this.gridcounter = new byte[columns, rows];
			this.priority = new byte[columns, rows];
			
			this.columns = columns;
			this.rows = rows;
			
			this.cellWidth = tileWidth;
			this.cellHeight = tileHeight;
			
			this.numdrawcols = - 1;
			this.numdrawrows = - 1;
			
			this.setWidth(this.cellWidth * columns);
			this.setHeight(this.cellHeight * rows);
			
			this.tiles = image;
		}

		public override void  paint(Graphics g)
		{
			if (!this.isVisible() || this.dummy || g == null)
				return ;

			// Sprite cells are worked out once per paint: a sprite at y 40 with cellHeight 16 and
			// overlap 4 falls in row 40 / 12 = 3 and is painted at the start of that row's pass.
			int[] spriteCol = null;
			int[] spriteRow = null;
			int j;

			if (this.sprites != null)
			{
				spriteCol = new int[sprites.Length];
				spriteRow = new int[sprites.Length];
				
				for (j = 0; j < this.sprites.Length; j++)
				{
					if ((this.sprites[j]) != null)
					{
						spriteCol[j] = this.sprites[j].getX() / this.cellWidth;
						spriteRow[j] = this.sprites[j].getY() / (this.cellHeight - this.overlap);
					}
				}
			}
			int x = getX();
			int y = getY();
			int clipX = g.getClipX();
			int clipY = g.getClipY();
			int clipW = g.getClipWidth();
			int clipH = g.getClipHeight();
			int tilesInRow = this.tiles.getWidth() / this.cellWidth;
			int tileRows = this.tiles.getHeight() / this.cellHeight;

			// Sized only on the first paint after construction or setStaticTileSet, from that
			// paint's clip: clipW 250 with cellWidth 16 gives 250 / 16 + 1 = 16, plus 1 for the
			// remainder of 10, so 17 columns.
			if (numdrawcols == - 1)
			{
				numdrawcols = (clipW / this.cellWidth) + 1;
				numdrawrows = (clipH / (this.cellHeight - this.overlap)) + 1;
				
				if (clipW % this.cellWidth > 0)
				{
					numdrawcols++;
				}
				if (clipH % (this.cellHeight - this.overlap) > 0)
				{
					numdrawrows++;
				}
			}
			
			oldStartCol = startCol;
			oldStartRow = startRow;

			// Cells left of or above the clip are skipped: x = -100, clipX 0 and cellWidth 16 give
			// startCol 6, and Max holds it at 0 when the layer starts inside the clip.
			startCol = System.Math.Max(0, ((- x + clipX) / this.cellWidth));
			startRow = System.Math.Max(0, (- y + clipY) / (this.cellHeight - this.overlap));

			endCol = System.Math.Min(this.startCol + this.numdrawcols, this.columns);
			endRow = System.Math.Min(startRow + numdrawrows, this.rows);

			// cellX and cellY start one step before the first visible cell, so after the first
			// increment the first column sits at 0 and the first row at -overlap.
			int cellY = - (this.cellHeight);
			
			// draw two rows in 1 step
			for (int row = startRow; row < endRow; row++)
			{
				int cellX = - (this.cellWidth);				
				cellY += (this.cellHeight - this.overlap);

				if (this.sprites != null)
				{
					// Restores the full clip because the cell drawing below narrows it with
					// clipRect.
					g.setClip(clipX, clipY, clipW, clipH);
					for (int i = 0; i < this.sprites.Length; i++)
					{
						if (this.sprites[i] != null && row == spriteRow[i])
						{
							this.sprites[i].paint(g);
						}
					}
				}

				for (int col = startCol; col < endCol; col++)
				{
					// we check if the second row should update
					if ((row + 1) < endRow)
					{
						// A priority-1 cell is drawn in the pass over the row above it, so the
						// sprites of its own row, painted at the start of the next pass, cover it;
						// priority-0 cells are drawn after their row's sprites. Cells with any
						// other priority are not drawn.
						if (priority[col, (row + 1)] == 1)
						{
							byte tileIndex = this.grid[col, (row + 1)];
							
							if (tileIndex < 0)
							{
								tileIndex = 1;
							}
							
							if (this.animatedTiles != null)
							{
								for (int k = 0; k < this.animatedTiles.size(); k++)
								{
									// Each entry holds the tile index at position 0 and its frames
									// after that; the first matching entry wins.
									byte[] sequence = (byte[]) this.animatedTiles.elementAt(k);
									
									if (sequence[0] == tileIndex)
									{
										// the cell's own counter, which the pass over its row moves on
										tileIndex = sequence[gridcounter[col, (row + 1)] + 1];
										break;
									}
								}
							}
							
							// cellX has not yet been advanced for this column, hence the added
							// cellWidth.
							int secondrowcellX = cellX + this.cellWidth;
							int secondrowcellY = cellY + (this.cellHeight - this.overlap);
							// Tile indices are one-based: with 4 tiles per row in the set, tile 6
							// sits at tx = 5 % 4 = 1 and ty = 5 / 4 = 1.
							int tx = (tileIndex - 1) % tilesInRow;
							int ty = (tileIndex - 1) / tilesInRow;

							// Turns offsets from the first visible cell into screen coordinates:
							// startCol 6, cellWidth 16 and x = -100 give 96 - 100 = -4, so the
							// first column starts 4 pixels left of the layer's clip edge.
							this.deltaX = (startCol * this.cellWidth) + x;
							this.deltaY = (startRow * (this.cellHeight - this.overlap)) + y;
							// The clip is saved and then restored around clipRect, so the narrowed
							// cell clip does not limit later drawing.
							int saveClipX = g.getClipX();
							int saveClipY = g.getClipY();
							int saveClipW = g.getClipWidth();
							int saveClipH = g.getClipHeight();

							if ((tileIndex != 0) && (priority[col, (row + 1)] == 1))
							{
								g.clipRect(secondrowcellX + this.deltaX, secondrowcellY + this.deltaY, this.cellWidth, this.cellHeight);
								// The whole tile set is drawn shifted so that the chosen tile
								// lands on the cell, and the cell clip lets only that tile show.
								g.drawImage(tiles, secondrowcellX - tx * this.cellWidth + this.deltaX, secondrowcellY - ty * (this.cellHeight - this.overlap) + deltaY, Graphics.LEFT | Graphics.TOP);
							}
							g.setClip(saveClipX, saveClipY, saveClipW, saveClipH);
						}
					}

					byte tileIndex2 = this.grid[col, row];
					
					if (tileIndex2 < 0)
					{
						tileIndex2 = 1;
					}
					
					if (this.animatedTiles != null)
					{
						for (int k = 0; k < this.animatedTiles.size(); k++)
						{
							byte[] sequence2 = (byte[]) this.animatedTiles.elementAt(k);
							
							if (sequence2[0] == tileIndex2)
							{
								// Moves this cell's frame on at every paint and wraps after the
								// last frame: tile 3 with frames {5, 7, 9} is stored as {3, 5, 7,
								// 9}, so the counter runs 1, 2, 0 and shows 7, 9, 5.
								if (gridcounter[col, row] >= sequence2.Length - 2)
									gridcounter[col, row] = 0;
								else
									gridcounter[col, row]++;
								
								tileIndex2 = sequence2[gridcounter[col, row] + 1];
								break;
							}
						}
					}

					cellX += this.cellWidth;
					int tx2 = (tileIndex2 - 1) % tilesInRow;
					int ty2 = (tileIndex2 - 1) / tilesInRow;
					this.deltaX = (startCol * this.cellWidth) + x;
					this.deltaY = (startRow * (this.cellHeight - this.overlap)) + y;
					g.setClip(clipX, clipY, clipW, clipH);

					// Index 0 marks an empty cell and is never drawn.
					if (tileIndex2 != 0 && this.priority[col, row] == 0)
					{
						g.clipRect(cellX + this.deltaX, cellY + this.deltaY, this.cellWidth, this.cellHeight);
						g.drawImage(this.tiles, cellX - tx2 * this.cellWidth + this.deltaX, cellY - ty2 * (this.cellHeight - this.overlap) + deltaY, Graphics.LEFT | Graphics.TOP);
					}
					g.setClip(clipX, clipY, clipW, clipH);
				}
			}
		}

		/// <summary>
		/// There is no bounds check, so a block that runs past the grid throws
		/// IndexOutOfRangeException part way, with the earlier cells already written.
		/// </summary>
		public void  fillCells(int col, int row, int numCols, int numRows, int tileIndex)
		{
			for (int i = row; i < row + numRows; i++)
			{
				for (int j = col; j < col + numCols; j++)
				{
					this.grid[j, i] = (byte) tileIndex;
				}
			}
		}

		/// <summary>
		/// Coordinates out of range read as 0, the empty tile, instead of throwing.
		/// </summary>
		public int getCell(int col, int row)
		{
			if (col < 0 || col >= getColumns() || row < 0 || row >= getRows())
				return 0;
			return this.grid[col, row];
		}

		// the pixels of a tile of the tile set, for pixel-level collisions
		public Microsoft.Xna.Framework.Color[] getTilePixels(int tileIndex)
		{
			// Reads the cellWidth by cellHeight block of the one-based tileIndex from the tile-set
			// image, using the same left-to-right layout as paint.
			int tilesInRow = this.tiles.getWidth() / this.cellWidth;
			Microsoft.Xna.Framework.Color[] pixels = new Microsoft.Xna.Framework.Color[this.cellWidth * this.cellHeight];
			this.tiles.GetData(0, new Microsoft.Xna.Framework.Rectangle((tileIndex - 1) % tilesInRow * this.cellWidth, (tileIndex - 1) / tilesInRow * this.cellHeight, this.cellWidth, this.cellHeight), pixels, 0, pixels.Length);
			return pixels;
		}

		/// <summary>
		/// Returns the row step, not the tile height, so with an overlap it is smaller than the
		/// tile images.
		/// </summary>
		public int getCellHeight()
		{
			return this.cellHeight - this.overlap;
		}

		public int getCellWidth()
		{
			return this.cellWidth;
		}

		public int getColumns()
		{
			return this.columns;
		}

		public int getRows()
		{
			return this.rows;
		}

		public void  setCell(int col, int row, int tileIndex)
		{

			this.grid[col, row] = (byte) tileIndex;
		}
		
		/// <summary>
		/// A null image keeps the previous tile set but marks the layer as having none, so paint
		/// stops drawing; resetting numdrawcols makes the next paint size the visible block again
		/// with the new cell sizes.
		/// </summary>
		public void  setStaticTileSet(Image image, int tileWidth, int tileHeight)
		{
			if (image != null)
			{
				this.dummy = false;
				tiles = image;
			}
			else
			{
				this.dummy = true;
			}
			this.cellWidth = tileWidth;
			this.cellHeight = tileHeight;
			
			this.numdrawcols = - 1;
			this.numdrawrows = - 1;
			
			this.bufferTile = null;
		}
		
		/// <summary>
		/// Stores a copy of seq behind the tile index; calling this again for the same tile adds
		/// another entry, but paint uses the first match it finds.
		/// </summary>
		public void  setAnimatedTile(int tile, byte[] seq)
		{
			if (animatedTiles == null)
			{
				this.animatedTiles = new java.util.Stack();
			}
			
			byte[] temp = new byte[seq.Length + 1];
			temp[0] = (byte) tile;
			
			System.Array.Copy(seq, 0, temp, 1, seq.Length);
			animatedTiles.push(temp);
		}
		
		/// <summary>
		/// Setting the stack to null makes paint skip the frame lookup, so cells show their stored
		/// index again.
		/// </summary>
		public void  resetAnimatedTile()
		{
			if (animatedTiles == null)
				return ;

			this.animatedTiles.removeAllElements();
            this.animatedTiles = null;
		}
		
		/// <summary>
		/// Marks only the cells that hold the tile now; cells given that tile later keep their old
		/// priority.
		/// </summary>
		public void  setTilePriority(int tile, byte priori)
		{
			if (grid == null)
				return ;
			
			for (int i = 0; i < grid.GetLength(0); i++)
			{
				for (int j = 0; j < grid.GetLength(1); j++)
				{
					if (grid[i, j] == tile)
					{
						priority[i, j] = priori;
					}
				}
			}
		}
	}
}
