/*
 * Takes a boolean grid and derives three separate descriptions of it: rectangles covering every
 * true cell, straight runs of edges between true and false cells with the side they face, and
 * single false cells closed in by an L of true cells. Each public method first clones originalArea
 * into area. They can therefore run in any order and repeatedly, even though getBoxes clears cells
 * in its copy as it covers them. CornerDimensions, TriangleDimensions and BoxDimensions only carry
 * the results.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxesGenerator
{
    /// <summary>
    /// Working copy, reset by every public method.
    /// </summary>
    bool[,] area;

    /// <summary>
    /// Kept as passed in and only ever read here.
    /// </summary>
    bool[,] originalArea;

    List<BoxDimensions> outBoxesList;
    List<CornerDimensions> outCornerList;

    List<TriangleDimensions> outTriangleList;

    public BoxesGenerator(bool[,] area)
    {
        originalArea = area;
    }

    /// <summary>
    /// The outer row and column are skipped so every neighbour index stays in range. For a false
    /// cell, each diagonal quadrant whose two side neighbours and corner are all true adds a
    /// triangle whose normal points into that quadrant; for example, true cells at (1,2), (2,1) and
    /// (1,1) give (2,2) the normal (-1,-1). One cell can get several triangles.
    /// </summary>
    public TriangleDimensions[] getTriangles()
    {
        outTriangleList = new List<TriangleDimensions>();

        area = (bool[,])originalArea.Clone();

        for (int x = 1; x < area.GetLength(0) - 1; x++)
        {
            for (int y = 1; y < area.GetLength(1) - 1; y++)
            {
                if (area[x, y] == false)
                {
                    if (area[x - 1, y] && area[x, y - 1] && area[x - 1, y - 1])
                    {
                        outTriangleList.Add(new TriangleDimensions(new IntVector2(x, y), new Vector2(-1,-1)));
                    }
                    if (area[x + 1, y] && area[x, y + 1] && area[x + 1, y + 1])
                    {
                        outTriangleList.Add(new TriangleDimensions(new IntVector2(x, y), new Vector2(1, 1)));
                    }
                    if (area[x - 1, y] && area[x, y + 1] && area[x - 1, y + 1])
                    {
                        outTriangleList.Add(new TriangleDimensions(new IntVector2(x, y), new Vector2(-1, 1)));
                    }
                    if (area[x + 1, y] && area[x, y - 1] && area[x + 1, y - 1])
                    {
                        outTriangleList.Add(new TriangleDimensions(new IntVector2(x, y), new Vector2(1, -1)));
                    }
                }
            }
        }

        return outTriangleList.ToArray();
    }

    /// <summary>
    /// Each true cell not yet covered seeds a maximal box that is then erased, so boxes never
    /// overlap and every true cell ends up in exactly one box.
    /// </summary>
    public BoxDimensions[] getBoxes()
    {
        outBoxesList = new List<BoxDimensions>();

        area = (bool[,])originalArea.Clone();

        for (int x = 0; x < area.GetLength(0); x++)
        {
            for (int y = 0; y < area.GetLength(1); y++)
            {
                if (area[x, y])
                {
                    outBoxesList.Add(getMaxBox(new IntVector2(x, y)));
                }
            }
        }

        return outBoxesList.ToArray();
    }

    /// <summary>
    /// Two passes: first over neighbouring columns x and x+1 walking y, then over neighbouring rows
    /// y and y+1 walking x. A run opens at the first cell pair that differs, takes its normal from
    /// which side is true, and closes at the first equal pair, where the pair turns to face the other
    /// way, or at the grid's end. For example, column 0 true at y = 1..3 next to a false column 1
    /// gives the run (0,1)-(0,3) facing right.
    /// </summary>
    public CornerDimensions[] getCorners()
    {
        area = (bool[,])originalArea.Clone();

        outCornerList = new List<CornerDimensions>();

        for (int x = 0; x < area.GetLength(0) - 1; x++)
        {
            // A fresh IntVector2 marks that no run is open, which isDefined checks.
            IntVector2 start = new IntVector2();

            IntVector2 end = new IntVector2();

            Vector2 normal = Vector2.zero;

            for (int y = 0; y < area.GetLength(1); y++)
            {
                if (area[x,y] && !area[x + 1, y]) // RIGHT normals
                {
                    if (!start.isDefined() || normal != Vector2.right)
                    {
                        // A run facing the other way ends on the previous row.
                        if (start.isDefined())
                        {
                            outCornerList.Add(new CornerDimensions(new BoxDimensions(start, new IntVector2(x, y - 1)), normal));
                        }
                        start = new IntVector2(x, y);
                        normal = Vector2.right;
                    }
                }
                else if (!area[x, y] && area[x + 1, y])// LEFT normals
                {
                    if (!start.isDefined() || normal != Vector2.left)
                    {
                        if (start.isDefined())
                        {
                            outCornerList.Add(new CornerDimensions(new BoxDimensions(start, new IntVector2(x, y - 1)), normal));
                        }
                        start = new IntVector2(x, y);
                        normal = Vector2.left;
                    }
                }
                else if (start.isDefined())
                {
                    // The run ends on the previous row, the last one where the pair differed.
                    end = new IntVector2(x, y - 1);

                    outCornerList.Add(new CornerDimensions(new BoxDimensions(start, end), normal));

                    start = new IntVector2();
                }
            }
            // A run that reaches the last row ends there.
            if (start.isDefined())
            {
                outCornerList.Add(new CornerDimensions(new BoxDimensions(start, new IntVector2(x, area.GetLength(1) - 1)), normal));
            }
        }

        for (int y = 0; y < area.GetLength(1) - 1; y++)
        {
            IntVector2 start = new IntVector2();

            IntVector2 end = new IntVector2();

            Vector2 normal = Vector2.zero;

            for (int x = 0; x < area.GetLength(0); x++)
            {
                if (area[x, y] && !area[x, y + 1]) // UP normals
                {
                    if (!start.isDefined() || normal != Vector2.up)
                    {
                        if (start.isDefined())
                        {
                            outCornerList.Add(new CornerDimensions(new BoxDimensions(start, new IntVector2(x - 1, y)), normal));
                        }
                        start = new IntVector2(x, y);
                        normal = Vector2.up;
                    }
                }
                else if (!area[x, y] && area[x, y + 1])// DOWN normals
                {
                    if (!start.isDefined() || normal != Vector2.down)
                    {
                        if (start.isDefined())
                        {
                            outCornerList.Add(new CornerDimensions(new BoxDimensions(start, new IntVector2(x - 1, y)), normal));
                        }
                        start = new IntVector2(x, y);
                        normal = Vector2.down;
                    }
                }
                else if (start.isDefined())
                {
                    end = new IntVector2(x - 1, y);
                    outCornerList.Add(new CornerDimensions(new BoxDimensions(start, end), normal));
                    start = new IntVector2();
                }
            }
            if (start.isDefined())
            {
                outCornerList.Add(new CornerDimensions(new BoxDimensions(start, new IntVector2(area.GetLength(0) - 1, y)), normal));
            }
        }

        return outCornerList.ToArray();
    }

    /// <summary>
    /// Greedy growth from a single cell: each round tries one step along IntVector2.right, then one
    /// along IntVector2.up, keeping each step only if every cell is still true. It stops when
    /// neither step fits, and the box is then erased so later seeds skip it.
    /// </summary>
    BoxDimensions getMaxBox(IntVector2 start)
    {
        BoxDimensions box = new BoxDimensions(start, start);

        bool canGrow;

        do
        {
            canGrow = false;

            if (isBoxPossible(box.topLeft, box.bottomRight + IntVector2.right))
            {
                box.bottomRight += IntVector2.right;
                canGrow = true;
            }
            if(isBoxPossible(box.topLeft, box.bottomRight + IntVector2.up))
            {
                box.bottomRight += IntVector2.up;
                canGrow = true;
            }


        } while (canGrow);

        eraseArea(box.topLeft, box.bottomRight);

        return box;
    }

    /// <summary>
    /// Clears the inclusive rectangle; a rectangle that is inverted or reaches outside the grid is
    /// ignored entirely, not clipped.
    /// </summary>
    void eraseArea(IntVector2 start, IntVector2 end)
    {
        if (start.x < 0 || start.y < 0 ||
           end.x < start.x || end.y < start.y ||
           end.x >= area.GetLength(0) || end.y >= area.GetLength(1))
        {
            return;
        }

        for (int x = start.x; x <= end.x; x++)
        {
            for (int y = start.y; y <= end.y; y++)
            {
                area[x, y] = false;
            }
        }
    }

    /// <summary>
    /// True only when the inclusive rectangle lies inside the grid and every cell in it is true.
    /// </summary>
    bool isBoxPossible(IntVector2 start, IntVector2 end)
    {
        if (start.x < 0 || start.y < 0 ||
           end.x < start.x || end.y < start.y ||
           end.x >= area.GetLength(0) || end.y >= area.GetLength(1))
        {
            return false;
        }

        for (int x = start.x; x <= end.x; x++)
        {
            for (int y = start.y; y <= end.y; y++)
            {
                if (area[x, y] == false)
                {
                    return false;
                }
            }
        }
        return true;
    }
}

/// <summary>
/// One edge run, stored as a one-cell-wide box, plus the direction it faces.
/// </summary>
public class CornerDimensions
{
    public BoxDimensions dimensions;
    public Vector2 normals;

    public CornerDimensions(BoxDimensions dimensions, Vector2 normals)
    {
        this.dimensions = dimensions;
        this.normals = normals;
    }
}

/// <summary>
/// The empty cell and the diagonal toward its filled neighbours, each component ±1.
/// </summary>
public class TriangleDimensions
{
    public IntVector2 poz;
    public Vector2 normals;

    public TriangleDimensions(IntVector2 poz, Vector2 normals)
    {
        this.poz = poz;
        this.normals = normals;
    }
}

/// <summary>
/// Inclusive corner cells.
/// </summary>
public class BoxDimensions
{
    public IntVector2 topLeft;
    public IntVector2 bottomRight;

    public BoxDimensions(IntVector2 topLeft, IntVector2 bottomRight)
    {
        this.topLeft = topLeft;
        this.bottomRight = bottomRight;
    }

    public override string ToString()
    {
        return topLeft.ToString() + " - " + bottomRight.ToString();
    }
}
