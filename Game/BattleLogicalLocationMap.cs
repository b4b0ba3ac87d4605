/*
 * Records which unit id occupies each x,z cell of a grid held in caller-supplied memory, with -1
 * meaning empty. store() copies that grid into a second buffer, which getFromLast reads. setup
 * must run before any other call, since it binds both pointers, sets the dimensions and clears the
 * grid. Units wider than one cell cover a run of cells along x around their position; setSxEx
 * computes the run and correctX clamps it. Single-cell calls index directly without clamping.
 */
using UnityEngine;
using System;

public class BattleLogicalLocationMap
{
    // 把单位所在的x,z坐标做记录
    unsafe private int* cells_;
    unsafe private int* lastCells_;
    // 逻辑场景宽
    private int width_;
    // 逻辑场景高
    private int height_;

    public BattleLogicalLocationMap()
    {
    }

    unsafe public void setup(IntPtr cellsPtr, IntPtr lastCellsPtr, int width, int height)
    {
        // The check only logs; setup carries on either way.
        if (height == 0 || (height & (height - 1)) != 0)
        {
            Debug.LogError("height must be power of 2");
        }

        cells_ = (int*)cellsPtr.ToPointer();

        lastCells_ = (int*)lastCellsPtr.ToPointer();

        width_ = width;
        height_ = height;

        // Only cells_ is reset; lastCells_ keeps its contents until the next store().
        clear();
    }

    unsafe public void store()
    {
        int length = width_ * height_;
        for (int i = 0; i < length; i++)
        {
            lastCells_[i] = cells_[i];
        }
    }

    unsafe public void clear()
    {
        int length = width_ * height_;
        for (int i = 0; i < length; i++)
        {
            *(cells_ + i) = -1;
        }
    }

    unsafe public void @set(int id, int side, int x, int z)
    {
        // Cells are stored row by row, so cell (x,z) sits at z*width_+x.
        int index = z * width_ + x;
        *(cells_ + index) = id;
    }

    public void @set(int id, int side, int x, int z, int size)
    {
        fill(id, side, x, z, size);
    }

    unsafe public void clear(int id, int side, int x, int z, int size)
    {
        // A single cell is emptied only if it still holds this id, so another unit that moved in
        // is left alone. Wider spans are blanked whatever they hold.
        if (size == 1)
        {
            int index = z * width_ + x;
            if (*(cells_ + index) != id)
            {
                return;
            }
            *(cells_ + index) = -1;
        }
        else
        {
            fill(-1, side, x, z, size);
        }
    }

    unsafe private void setSxEx(int x, out int sx, out int ex, int side, int size)
    {
        // Even sizes lean left on side 0 and right otherwise: size 4 at x=10 gives 8..11 or 9..12.
        // Odd sizes are symmetric, so size 3 gives 9..11 either way.
        if (side == 0)
        {
            sx = x;
            ex = x;

            sx = sx - size / 2;
            ex = ex + (size - 1) / 2;
        }
        else
        {
            sx = x;
            ex = x;

            sx = sx - (size - 1) / 2;
            ex = ex + size / 2;
        }
    }

    unsafe public int @get(int x, int z, int size = 1, int side = 0, int handle = -1)
    {
        if (size == 1)
        {
            int index = z * width_ + x;
            return *(cells_ + index);
        }
        else
        {
            int sx = 0;
            int ex = 0;
            setSxEx(x, out sx, out ex, side, size);
            // Clamping uses maxXCells_g, not width_.
            sx = correctX(sx);
            ex = correctX(ex);
            int offset = z * width_;
            for (int tx = sx; tx <= ex; tx++)
            {
                int index = offset + tx;
                // Returns the leftmost occupant that is neither empty nor handle, so a caller can
                // pass its own id to skip itself.
                if (*(cells_ + index) != handle && *(cells_ + index) != -1)
                {
                    return *(cells_ + index);
                }
            }
            return -1;
        }
    }

    unsafe public int getFromLast(int x, int z)
    {
        return *(lastCells_ + (z * width_ + x));
    }

    unsafe public bool isSpace(int id, int side, int x, int z, int size)
    {
        int sx = 0;
        int ex = 0;
        setSxEx(x, out sx, out ex, side, size);
        sx = correctX(sx);
        ex = correctX(ex);
        int offset = z * width_;
        for (int tx = sx; tx <= ex; tx++)
        {
            int index = offset + tx;
            int cell = *(cells_ + index);
            // Cells holding this id count as free, so a new span may overlap the unit's current
            // one.
            if (cell != -1 && id != cell)
            {
                return false;
            }
        }
        return true;
    }

    unsafe public bool moveTo(int id, int side, int oldX, int oldZ, int newX, int newZ)
    {
        int newIndex = newZ * width_ + newX;
        // Fails if the target holds anything, even this same id.
        if (*(cells_ + newIndex) != -1)
        {
            return false;
        }
        int oldIndex = oldZ * width_ + oldX;
        if (id == *(cells_ + oldIndex))
        {
            *(cells_ + oldIndex) = -1;
        }
        *(cells_ + newIndex) = id;
        return true;
    }

    public bool moveTo(int id, int side, int oldX, int oldZ, int newX, int newZ, int size)
    {
        if (!isSpace(id, side, newX, newZ, size))
        {
            return false;
        }
        // Clearing the old span before filling the new one keeps overlapping cells set to id; the
        // reverse order would blank them.
        fill(-1, side, oldX, oldZ, size);
        fill(id, side, newX, newZ, size);
        return true;
    }

    unsafe private void fill(int id, int side, int x, int z, int size)
    {
        int sx = 0;
        int ex = 0;
        setSxEx(x, out sx, out ex, side, size);
        sx = correctX(sx);
        ex = correctX(ex);
        int offset = z * width_;
        for (int tx = sx; tx <= ex; tx++)
        {
            int index = offset + tx;
            *(cells_ + index) = id;
        }
    }

    private int correctX(int x)
    {
        if (x < 0)
        {
            return 0;
        }
        else if (x >= BattleLogicalWorld.maxXCells_g)
        {
            return BattleLogicalWorld.maxXCells_g - 1;
        }
        else
        {
            return x;
        }
    }
}
