/*
 * Tracks where soldiers stand on the grid for two sides, numbered 0 and 1. Each soldier is held
 * both in a shared location map and in per-side area buckets. Logical positions are rounded to
 * whole cells before each call, and setup must run before add, remove or moveTo. moveTo first asks
 * the location map to move the footprint and moves the area bucket only if that succeeds.
 */
using System;
using UnityEngine;

public class BattleLogicalWorld
{
	public BattleLogicalWorld()
	{
		areas_ = new BattleLogicalAreas[2];
		areas_[0] = new BattleLogicalAreas();
		areas_[1] = new BattleLogicalAreas();
		locationMap_ = new BattleLogicalLocationMap();
		startX_ = new int[2];
	}

	/// <summary>
	/// Areas are 16 by 16 cells, with 10 of them along x, so the field is 160 cells wide and 16
	/// deep.
	/// </summary>
	public static readonly int xCellsInArea_g = 16;
	public static readonly int zCellsInArea_g = 16;
	public static readonly int maxArea_g = 10;
	public static readonly int maxXCells_g = xCellsInArea_g*maxArea_g;
	public static readonly int maxZCells_g = zCellsInArea_g;

	public BattleLogicalLocationMap LocationMap { get { return locationMap_; } }

	/// <summary>
	/// Side 0 starts at x=0 and side 1 at x=159.
	/// </summary>
	public void setup( IntPtr cellsPtr, IntPtr lastCellsPtr, int gridX, int gridZ )
	{
		startX_[0] = 0;
		startX_[1] = maxXCells_g-1;
		locationMap_.setup( cellsPtr, lastCellsPtr, gridX, gridZ );
	}

	public void add( BattleLogicalSoldier soldier )
	{
		Vector3 pos = soldier.getLogicalPosition();
		int posX = Mathf.RoundToInt( pos.x );
		int posZ = Mathf.RoundToInt( pos.z );
		int side = soldier.getSide();
		locationMap_.set( soldier.Handle, side, posX, posZ, soldier.getGridSize() );
		int area_index = areas_[side].calcAreaIndex( posX, posZ );
		areas_[side].add( area_index, soldier );
	}

	public void remove( BattleLogicalSoldier soldier )
	{
		Vector3 pos = soldier.getLogicalPosition();
		int posX = Mathf.RoundToInt( pos.x );
		int posZ = Mathf.RoundToInt( pos.z );
		int side = soldier.getSide();
		int size = soldier.getGridSize();
		locationMap_.clear( soldier.Handle, side, posX, posZ, size );
		areas_[side].remove( soldier );
	}

	/// <summary>
	/// Size-1 soldiers use the single-cell move. If the map refuses the move, false is returned and
	/// the area buckets are left unchanged.
	/// </summary>
	public bool moveTo( BattleLogicalSoldier soldier, int newX, int newZ )
	{
		Vector3 pos = soldier.getLogicalPosition();
		int posX = Mathf.RoundToInt( pos.x );
		int posZ = Mathf.RoundToInt( pos.z );
		int side = soldier.getSide();
		int size = soldier.getGridSize();
		if( size == 1 ) {
			if( !locationMap_.moveTo( soldier.Handle, side, posX, posZ, newX, newZ ) ) {
				return false;
			}
		} else {
			if( !locationMap_.moveTo( soldier.Handle, side, posX, posZ, newX, newZ, size ) ) {
				return false;
			}
		}

		int old_index = areas_[side].calcAreaIndex( posX, posZ );
		int new_index = areas_[side].calcAreaIndex( newX, newZ );
		// The soldier is rebucketed only when it crosses into a different area.
		if( old_index != new_index ) {
			areas_[side].remove( soldier );
			areas_[side].add( new_index, soldier );
		}

		return true;
	}

	public int getStartX(int side)
	{
		return startX_[side];
	}

	public int getGoalX(int side)
	{
		// side^1 swaps 0 and 1, so each side's goal is the other side's start; side must be 0 or
		// 1.
		return startX_[side^1];
	}

	/// <summary>
	/// Drops the map, areas and start array, so the world cannot be used again after this.
	/// </summary>
	public void clear()
	{
		locationMap_.clear();
		areas_[0].clear();
		areas_[1].clear();
		locationMap_ = null;
		areas_[0] = null;
		areas_[1] = null;
		areas_ = null;
		startX_ = null;
	}

	private BattleLogicalLocationMap locationMap_;
	private BattleLogicalAreas[] areas_;
	private int[] startX_;

}
