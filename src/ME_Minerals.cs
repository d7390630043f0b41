/*
 * Keeps five 100×100 grids of mineral amounts in static fields and shows them on a 10×10 set of
 * tile meshes, where each tile holds 10×10 cells of 24 vertices each. Start builds the tiles and
 * the zeroed grids, then SetNewLevel paints every tile in the base colour. DrawMinerals adds a
 * bell-shaped dab to the grid chosen by MapEditorGUI.minType, then passes the same point to
 * ME_Brush on the main camera. GridUpdate turns grid values into vertex colours and cell heights
 * for the tiles covering the given points, and GridUpdateAll does this for all 100 tiles. ClearAll
 * zeroes the data but leaves the meshes as they are.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ME_Minerals : MonoBehaviour
{
    /// <summary>
    /// Prefab that Start instantiates 100 times. SetNewLevel and GridUpdate write 2400 vertex slots
    /// into each instance's mesh (100 cells × 24), so a mesh with fewer vertices makes those writes
    /// throw.
    /// </summary>
    public GameObject gridcube;
    [NonSerialized]
    public static Array levelFogNew = new Array(10);
    [NonSerialized]
    public static Array minGyp = new Array(100);
    [NonSerialized]
    public static Array minMeth = new Array(100);
    [NonSerialized]
    public static Array minClay = new Array(100);
    [NonSerialized]
    public static Array minOre = new Array(100);
    [NonSerialized]
    public static Array minIce = new Array(100);

    /// <summary>
    /// Colour for cells whose strongest mineral is at or below 0.1. Start overwrites any value set
    /// in the inspector.
    /// </summary>
    public Color gridBaseColor;

    public virtual void Start() {
        // Assigned here, before SetNewLevel reads it at the end of Start.
        this.gridBaseColor = new Color(0.6f, 0.4f, 0.4f, 0.4f);
        // The outer rows must exist before the next loop stores tiles into them.
        for (int index = 0; index < 10; index = index + 1) {
            ME_Minerals.levelFogNew[index] = new Array(10);
        }

        for (int index = 0; index < 10; index = index + 1) {
            for (int jndex = 0; jndex < 10; jndex = jndex + 1) {
                Array array = ME_Minerals.levelFogNew[index] as Array;
                // Tile (index, jndex) is placed at world x = index*10+9 and z = jndex*10+9. For
                // example, tile (3,5) sits at (39, -0.05, 59), which is the high corner of the
                // 10×10 mineral block it shows.
                RuntimeServices.SetSlice(array, string.Empty, new object[] {
                    jndex,
                    Instantiate(
                        this.gridcube,
                        new Vector3((float)(index * 10 + 9), -0.05f, (float)(jndex * 10 + 9)),
                        Quaternion.identity)
                });
                // Euler X angle for every tile. Rotating 270° about X turns each tile's local +Z
                // axis to world up, so the vertex z values that GridUpdate edits become heights.
                int num = 270;
                object obj2 = RuntimeServices.GetSlice(array, string.Empty, new object[] { jndex });
                object obj3 = UnityRuntimeServices.GetProperty(obj2, "transform");
                object obj4 = UnityRuntimeServices.GetProperty(obj3, "rotation");
                // eulerAngles and rotation are value types, so setting x only changes a boxed
                // copy. The propagation call below writes that copy back into rotation, then
                // transform, then the array slot. Without it the tile would keep the prefab's
                // rotation.
                object obj5 = UnityRuntimeServices.GetProperty(obj4, "eulerAngles");
                RuntimeServices.SetProperty(obj5, "x", num);
                UnityRuntimeServices.PropagateValueTypeChanges(
                    new UnityRuntimeServices.ValueTypeChange[] {
                        new UnityRuntimeServices.MemberValueTypeChange(obj4, "eulerAngles", obj5),
                        new UnityRuntimeServices.MemberValueTypeChange(obj3, "rotation", obj4),
                        new UnityRuntimeServices.MemberValueTypeChange(obj2, "transform", obj3),
                        new UnityRuntimeServices.SliceValueTypeChange(array, jndex, obj2)
                    });
            }
        }

        // Builds 100 rows for each of the five grids. Start rebuilds these static rows on every
        // call, so a second instance would discard the data of the first.
        for (int index = 0; index < 100; index = index + 1) {
            ME_Minerals.minGyp[index] = new Array(100);
            ME_Minerals.minMeth[index] = new Array(100);
            ME_Minerals.minClay[index] = new Array(100);
            ME_Minerals.minOre[index] = new Array(100);
            ME_Minerals.minIce[index] = new Array(100);
        }

        // Every cell is set to 0 so that GridUpdate's Max and comparisons, and the additions in
        // DrawMinerals, start from a number.
        for (int index = 0; index < 100; index = index + 1) {
            for (int jndex = 0; jndex < 100; jndex = jndex + 1) {
                RuntimeServices.SetSlice(ME_Minerals.minGyp[index] as Array, string.Empty, new object[] { jndex, 0 });
                RuntimeServices.SetSlice(ME_Minerals.minMeth[index] as Array, string.Empty, new object[] { jndex, 0 });
                RuntimeServices.SetSlice(ME_Minerals.minClay[index] as Array, string.Empty, new object[] { jndex, 0 });
                RuntimeServices.SetSlice(ME_Minerals.minOre[index] as Array, string.Empty, new object[] { jndex, 0 });
                RuntimeServices.SetSlice(ME_Minerals.minIce[index] as Array, string.Empty, new object[] { jndex, 0 });
            }
        }

        this.SetNewLevel();
    }

    /// <summary>
    /// Resets every cell of all five grids to 0. The tile meshes keep their old colours and heights
    /// until GridUpdate or GridUpdateAll runs again.
    /// </summary>
    public virtual void ClearAll() {
        for (int index = 0; index < 100; index = index + 1) {
            for (int jndex = 0; jndex < 100; jndex = jndex + 1) {
                RuntimeServices.SetSlice(ME_Minerals.minGyp[index] as Array, string.Empty, new object[] { jndex, 0 });
                RuntimeServices.SetSlice(ME_Minerals.minMeth[index] as Array, string.Empty, new object[] { jndex, 0 });
                RuntimeServices.SetSlice(ME_Minerals.minClay[index] as Array, string.Empty, new object[] { jndex, 0 });
                RuntimeServices.SetSlice(ME_Minerals.minOre[index] as Array, string.Empty, new object[] { jndex, 0 });
                RuntimeServices.SetSlice(ME_Minerals.minIce[index] as Array, string.Empty, new object[] { jndex, 0 });
            }
        }
    }

    /// <summary>
    /// Paints every vertex of the first 2400 on each tile with gridBaseColor and leaves the heights
    /// unchanged. Any vertices past 2400 keep the default colour of a new Color array, which is all
    /// zeros.
    /// </summary>
    public virtual void SetNewLevel() {
        Color color = this.gridBaseColor;
        for (int index = 0; index < 10; index = index + 1) {
            for (int jndex = 0; jndex < 10; jndex = jndex + 1) {
                // Reading MeshFilter.mesh gives each tile its own mesh instance, so colouring one
                // tile does not change the others or the prefab asset.
                Mesh mesh = (Mesh)UnityRuntimeServices.GetProperty(
                                    UnityRuntimeServices.Invoke(
                                        RuntimeServices.GetSlice(ME_Minerals.levelFogNew[index] as Array, string.Empty, new object[] { jndex }),
                                        "GetComponent",
                                        new object[] { typeof(MeshFilter) },
                                        typeof(MonoBehaviour)),
                                    "mesh");
                Color[] colors = new Color[mesh.vertices.Length];
                int num = 0;
                for (int gndex = 0; gndex < 10; gndex = gndex + 1) {
                    for (int hndex = 0; hndex < 10; hndex = hndex + 1) {
                        // Cell num owns vertices num*24 to num*24+23. For example, cell 11 covers
                        // vertices 264 to 287.
                        for (int idx = num * 24; idx < num * 24 + 24; idx++) {
                            colors[idx] = color;
                        }

                        num++;
                    }
                }

                mesh.colors = colors;
                // Called after the new colours are set so the bounds stay current; SetNewLevel
                // itself moves no vertices.
                mesh.RecalculateBounds();
            }
        }
    }

    /// <summary>
    /// Refreshes all 100 tiles by passing each tile's low corner (index*10, jndex*10) as a
    /// one-point list. For example, tile (3,5) gets [30, 50].
    /// </summary>
    public virtual void GridUpdateAll() {
        for (int index = 0; index < 10; index = index + 1) {
            for (int jndex = 0; jndex < 10; jndex = jndex + 1) {
                this.GridUpdate(new Array { new int[] { index * 10, jndex * 10 } });
            }
        }
    }

    /// <summary>
    /// arr holds pairs [x, z], each naming a mineral point. For each pair it rebuilds the colours
    /// and cell heights of the tile that holds the point, so several points on one tile cost one
    /// rebuild per pair unless they are consecutive.
    /// </summary>
    public virtual void GridUpdate(Array arr) {
        // Key of the last processed pair, computed as z*10 + x. It starts at -1 so the first pair
        // is never skipped.
        int num = -1;
        object obj6 = null;
        Color color = default(Color);
        for (int index = 0; index < arr.length; index = index + 1) {
            object slice = RuntimeServices.GetSlice(arr[index], string.Empty, new object[] { 0 });
            object obj2 = RuntimeServices.GetSlice(arr[index], string.Empty, new object[] { 1 });
            // Skips a pair whose key equals the previous pair's key, so consecutive repeats do not
            // rebuild the same tile twice.
            if (RuntimeServices.EqualityOperator(
                    num,
                    RuntimeServices.InvokeBinaryOperator(
                        "op_Addition",
                        RuntimeServices.InvokeBinaryOperator("op_Multiply", obj2, 10),
                        slice))) {
                continue;
            }

            num = RuntimeServices.UnboxInt32(
                RuntimeServices.InvokeBinaryOperator(
                    "op_Addition",
                    RuntimeServices.InvokeBinaryOperator("op_Multiply", obj2, 10),
                    slice));
            // Tile [x/10][z/10], using integer division. For example, x=37 and z=52 select tile
            // [3][5].
            Mesh mesh = (Mesh)UnityRuntimeServices.GetProperty(
                                  UnityRuntimeServices.Invoke(
                                      RuntimeServices.GetSlice(
                                          ME_Minerals.levelFogNew[RuntimeServices.UnboxInt32(
                                              RuntimeServices.InvokeBinaryOperator("op_Division", slice, 10))] as Array,
                                          string.Empty,
                                          new object[] {
                                              RuntimeServices.InvokeBinaryOperator("op_Division", obj2, 10)
                                          }),
                                      "GetComponent",
                                      new object[] { typeof(MeshFilter) },
                                      typeof(MonoBehaviour)),
                                  "mesh");
            Vector3[] vertices = mesh.vertices;
            Color[] colors = new Color[vertices.Length];
            int num2 = 0;
            for (int jndex = 0; jndex < 10; jndex = jndex + 1) {
                for (int kndex = 0; kndex < 10; kndex = kndex + 1) {
                    // Cell (kndex, jndex) reads mineral x = x+9-kndex and z = z+9-jndex, so the
                    // tile's cell order runs backwards from the corner it sits on. With x=30 and
                    // z=50, cell 0 reads [39][59] and cell 11 reads [38][58]. Inputs above 90 push
                    // these indices past 99.
                    object obj3 = RuntimeServices.InvokeBinaryOperator(
                        "op_Subtraction",
                        RuntimeServices.InvokeBinaryOperator("op_Addition", slice, 9),
                        kndex);
                    object obj4 = RuntimeServices.InvokeBinaryOperator(
                        "op_Subtraction",
                        RuntimeServices.InvokeBinaryOperator("op_Addition", obj2, 9),
                        jndex);
                    // Strongest of the five minerals at this cell; it decides both the colour and
                    // the height.
                    object obj5 = UnityRuntimeServices.Invoke(
                        typeof(Mathf),
                        "Max",
                        new object[] {
                            RuntimeServices.GetSlice(ME_Minerals.minOre[RuntimeServices.UnboxInt32(obj3)] as Array, string.Empty, new object[] { obj4 }),
                            RuntimeServices.GetSlice(ME_Minerals.minClay[RuntimeServices.UnboxInt32(obj3)] as Array, string.Empty, new object[] { obj4 }),
                            RuntimeServices.GetSlice(ME_Minerals.minIce[RuntimeServices.UnboxInt32(obj3)] as Array, string.Empty, new object[] { obj4 }),
                            RuntimeServices.GetSlice(ME_Minerals.minGyp[RuntimeServices.UnboxInt32(obj3)] as Array, string.Empty, new object[] { obj4 }),
                            RuntimeServices.GetSlice(ME_Minerals.minMeth[RuntimeServices.UnboxInt32(obj3)] as Array, string.Empty, new object[] { obj4 })
                        },
                        typeof(MonoBehaviour));
                    // Above 0.1, the cell takes the first mineral within 0.01 of the maximum,
                    // checked in the order ore, clay, ice, gypsum, meth. Ties therefore go to the
                    // earlier one. That mineral's amount becomes the height.
                    if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", obj5, 0.1f))) {
                        if (RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator(
                                    "op_LessThan",
                                    RuntimeServices.InvokeBinaryOperator(
                                        "op_Subtraction",
                                        obj5,
                                        RuntimeServices.GetSlice(
                                            ME_Minerals.minOre[RuntimeServices.UnboxInt32(obj3)] as Array,
                                            string.Empty,
                                            new object[] { obj4 })),
                                    0.01f))) {
                            obj6 = RuntimeServices.GetSlice(ME_Minerals.minOre[RuntimeServices.UnboxInt32(obj3)] as Array, string.Empty, new object[] { obj4 });
                            // Color.Lerp clamps t to 0..1, so amounts of 1 or more give the pure
                            // colour. For example, ore at 0.5 gives (0.75, 0.25, 0.25, 1). The
                            // branches below use yellow, blue, white and green in the same way.
                            color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 1f), new Color(1f, 0f, 0f, 1f), RuntimeServices.UnboxSingle(obj5));
                        } else if (RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator(
                                    "op_LessThan",
                                    RuntimeServices.InvokeBinaryOperator(
                                        "op_Subtraction",
                                        obj5,
                                        RuntimeServices.GetSlice(
                                            ME_Minerals.minClay[RuntimeServices.UnboxInt32(obj3)] as Array,
                                            string.Empty,
                                            new object[] { obj4 })),
                                    0.01f))) {
                            obj6 = RuntimeServices.GetSlice(ME_Minerals.minClay[RuntimeServices.UnboxInt32(obj3)] as Array, string.Empty, new object[] { obj4 });
                            color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 1f), new Color(1f, 1f, 0f, 1f), RuntimeServices.UnboxSingle(obj5));
                        } else if (RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator(
                                    "op_LessThan",
                                    RuntimeServices.InvokeBinaryOperator(
                                        "op_Subtraction",
                                        obj5,
                                        RuntimeServices.GetSlice(
                                            ME_Minerals.minIce[RuntimeServices.UnboxInt32(obj3)] as Array,
                                            string.Empty,
                                            new object[] { obj4 })),
                                    0.01f))) {
                            obj6 = RuntimeServices.GetSlice(ME_Minerals.minIce[RuntimeServices.UnboxInt32(obj3)] as Array, string.Empty, new object[] { obj4 });
                            color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 1f), new Color(0f, 0f, 1f, 1f), RuntimeServices.UnboxSingle(obj5));
                        } else if (RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator(
                                    "op_LessThan",
                                    RuntimeServices.InvokeBinaryOperator(
                                        "op_Subtraction",
                                        obj5,
                                        RuntimeServices.GetSlice(
                                            ME_Minerals.minGyp[RuntimeServices.UnboxInt32(obj3)] as Array,
                                            string.Empty,
                                            new object[] { obj4 })),
                                    0.01f))) {
                            obj6 = RuntimeServices.GetSlice(ME_Minerals.minGyp[RuntimeServices.UnboxInt32(obj3)] as Array, string.Empty, new object[] { obj4 });
                            color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 1f), new Color(1f, 1f, 1f, 1f), RuntimeServices.UnboxSingle(obj5));
                        } else if (RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator(
                                    "op_LessThan",
                                    RuntimeServices.InvokeBinaryOperator(
                                        "op_Subtraction",
                                        obj5,
                                        RuntimeServices.GetSlice(
                                            ME_Minerals.minMeth[RuntimeServices.UnboxInt32(obj3)] as Array,
                                            string.Empty,
                                            new object[] { obj4 })),
                                    0.01f))) {
                            obj6 = RuntimeServices.GetSlice(ME_Minerals.minMeth[RuntimeServices.UnboxInt32(obj3)] as Array, string.Empty, new object[] { obj4 });
                            color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 1f), new Color(0f, 1f, 0f, 1f), RuntimeServices.UnboxSingle(obj5));
                        }
                    } else {
                        // Cells at or below the threshold get height 1 and the base colour.
                        obj6 = 1f;
                        color = this.gridBaseColor;
                    }

                    // Only vertices with local z above 0, the top of the cell after the tile's
                    // rotation, are raised to the chosen height. Vertices at or below 0 keep their
                    // place, so the cell stretches from its base up to the mineral amount.
                    for (int ldex = num2 * 24; ldex < num2 * 24 + 24; ldex++) {
                        colors[ldex] = color;
                        if (vertices[ldex].z > 0) {
                            vertices[ldex].z = RuntimeServices.UnboxSingle(obj6);
                        }
                    }

                    num2++;
                }
            }

            // The edited arrays are copies, so they are assigned back to the mesh. Bounds are
            // recalculated afterwards so culling uses the new heights.
            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.RecalculateBounds();
        }
    }

    /// <summary>
    /// Adds mineral to the grid chosen by MapEditorGUI.minType (1 ore, 2 clay, 3 gypsum, 4 ice, 5
    /// meth; other values change nothing), then calls ME_Brush.DrawMinerals on the main camera with
    /// the same point. It does not refresh the tile meshes itself.
    /// </summary>
    public virtual void DrawMinerals(Vector3 dPt) {
        // Brush radius in grid cells, 16 per unit of ME_Brush.radius. If this comes out as 0 or
        // less, both loops are empty, so nothing is added and the exponent below never divides by
        // zero.
        int radiusInt = UnityBuiltins.parseInt(ME_Brush.radius * 16);
        int doubleRadiusInt = radiusInt;
        int dx = UnityBuiltins.parseInt(dPt.x);
        int dz = UnityBuiltins.parseInt(dPt.z);
        // Covers offsets -r to r-1 on each axis, so the square is one cell larger on the negative
        // side.
        for (int zz = -radiusInt; zz < radiusInt; zz++) {
            for (int xx = -radiusInt; xx < radiusInt; xx++) {
                // Offsets are subtracted from the centre, so the dab is mirrored around dPt. The
                // falloff is symmetric, so this does not change its shape.
                int tx = dx - xx;
                int tz = dz - zz;
                // Gaussian falloff, 0.2·strength·e^(-d²/r). With r=4 and strength 1, the centre
                // gets 0.2 and a cell two away along one axis gets 0.2·e^-1 ≈ 0.074. A negative
                // strength removes mineral instead of adding it.
                double xyNorm = 0.2f * ME_Brush.strength *
                                Mathf.Exp(-(float)(xx * xx + zz * zz) / doubleRadiusInt);
                // Cells outside the 100×100 grids are skipped, so a brush near the edge only
                // paints the part that lies inside.
                if (tx >= 0 && tx < 100 && tz >= 0 && tz < 100) {
                    if (MapEditorGUI.minType == 1) {
                        RuntimeServices.SetSlice(
                            ME_Minerals.minOre[tx] as Array,
                            string.Empty,
                            new object[] {
                                tz, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(ME_Minerals.minOre[tx] as Array, string.Empty, new object[] { tz }), xyNorm)
                            });
                        // Keeps amounts from going below 0 when a negative strength removes more
                        // than is present. Each branch below does the same for its own grid.
                        if (RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator(
                                    "op_LessThan",
                                    RuntimeServices.GetSlice(ME_Minerals.minOre[tx] as Array, string.Empty, new object[] { tz }),
                                    0))) {
                            RuntimeServices.SetSlice(ME_Minerals.minOre[tx] as Array, string.Empty, new object[] { tz, 0 });
                        }
                    }
                    else if (MapEditorGUI.minType == 2) {
                        RuntimeServices.SetSlice(
                            ME_Minerals.minClay[tx] as Array,
                            string.Empty,
                            new object[] {
                                tz, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(ME_Minerals.minClay[tx] as Array, string.Empty, new object[] { tz }), xyNorm)
                            });
                        if (RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator(
                                    "op_LessThan",
                                    RuntimeServices.GetSlice(ME_Minerals.minClay[tx] as Array, string.Empty, new object[] { tz }),
                                    0))) {
                            RuntimeServices.SetSlice(ME_Minerals.minClay[tx] as Array, string.Empty, new object[] { tz, 0 });
                        }
                    }
                    else if (MapEditorGUI.minType == 3) {
                        RuntimeServices.SetSlice(
                            ME_Minerals.minGyp[tx] as Array,
                            string.Empty,
                            new object[] {
                                tz, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(ME_Minerals.minGyp[tx] as Array, string.Empty, new object[] { tz }), xyNorm)
                            });
                        if (RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator(
                                    "op_LessThan",
                                    RuntimeServices.GetSlice(ME_Minerals.minGyp[tx] as Array, string.Empty, new object[] { tz }),
                                    0))) {
                            RuntimeServices.SetSlice(ME_Minerals.minGyp[tx] as Array, string.Empty, new object[] { tz, 0 });
                        }
                    }
                    else if (MapEditorGUI.minType == 4) {
                        RuntimeServices.SetSlice(
                            ME_Minerals.minIce[tx] as Array,
                            string.Empty,
                            new object[] {
                                tz, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(ME_Minerals.minIce[tx] as Array, string.Empty, new object[] { tz }), xyNorm)
                            });
                        if (RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator(
                                    "op_LessThan",
                                    RuntimeServices.GetSlice(ME_Minerals.minIce[tx] as Array, string.Empty, new object[] { tz }),
                                    0))) {
                            RuntimeServices.SetSlice(ME_Minerals.minIce[tx] as Array, string.Empty, new object[] { tz, 0 });
                        }
                    }
                    else if (MapEditorGUI.minType == 5) {
                        RuntimeServices.SetSlice(
                            ME_Minerals.minMeth[tx] as Array,
                            string.Empty,
                            new object[] {
                                tz, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(ME_Minerals.minMeth[tx] as Array, string.Empty, new object[] { tz }), xyNorm)
                            });
                        if (RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator(
                                    "op_LessThan",
                                    RuntimeServices.GetSlice(ME_Minerals.minMeth[tx] as Array, string.Empty, new object[] { tz }),
                                    0))) {
                            RuntimeServices.SetSlice(ME_Minerals.minMeth[tx] as Array, string.Empty, new object[] { tz, 0 });
                        }
                    }
                }
            }
        }

        ((ME_Brush)Camera.main.transform.GetComponent(typeof(ME_Brush))).DrawMinerals(dPt);
    }

    /// <summary>
    /// Empty; calling it has no effect.
    /// </summary>
    public virtual void Main() {
    }
}
