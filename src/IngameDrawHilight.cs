/*
 * Builds a fixed set of twenty Vectrosity polylines on the first entry and draws them into the
 * supplied render texture. Each line is created hidden, with its own material, a weld join and a
 * depth equal to its number. Only the twentieth is switched on after set-up. OnEnter neither draws
 * nor finishes; OnLateUpdate draws every line once and then finishes the action.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public class IngameDrawHilight : IngameHilightBase {

    /// <summary>
    /// Indexed by line number minus one, so it needs at least twenty entries; a shorter array
    /// throws inside CreateLine at the first missing index.
    /// </summary>
    [RequiredField]
    public FsmMaterial[] lineMaterials;
    [RequiredField]
    public FsmTexture renderTexture;

    /// <summary>
    /// Stays non-null once built, so the set-up block runs only on this instance's first entry and
    /// later entries reuse the same lines.
    /// </summary>
    protected List<VectorLine> lines;
    protected Transform transform;

    public override void OnEnter() {
        base.OnEnter();

        if (lines == null) {
            lines = new List<VectorLine>();
            lines.Add(CreateLine(1, new Vector2[] { new Vector2(0,     276), new Vector2(994,  276) }));
            lines.Add(CreateLine(2, new Vector2[] { new Vector2(0,     424), new Vector2(994,  424) }));
            lines.Add(CreateLine(3, new Vector2[] { new Vector2(0,     86 ), new Vector2(994,  86 ) }));
            lines.Add(CreateLine(4, new Vector2[] { new Vector2(0,     233), new Vector2(323,  233), new Vector2(507, 463), new Vector2(694,  233), new Vector2(994,  233) }));
            lines.Add(CreateLine(5, new Vector2[] { new Vector2(0,     316), new Vector2(323,  316), new Vector2(507, 46 ), new Vector2(694,  316), new Vector2(994,  316) }));
            lines.Add(CreateLine(6, new Vector2[] { new Vector2(0,     465), new Vector2(323,  465), new Vector2(507, 253), new Vector2(694,  465), new Vector2(994,  465) }));
            lines.Add(CreateLine(7, new Vector2[] { new Vector2(0,     127), new Vector2(323,  127), new Vector2(507, 297), new Vector2(694,  127), new Vector2(994,  127) }));
            lines.Add(CreateLine(8, new Vector2[] { new Vector2(0,     382), new Vector2(139,  382), new Vector2(323, 86 ), new Vector2(507, 424), new Vector2(694,  86 ), new Vector2(880, 382), new Vector2(994, 382) }));
            lines.Add(CreateLine(9, new Vector2[] { new Vector2(0,     44 ), new Vector2(139,  44 ), new Vector2(323, 424), new Vector2(507, 86 ), new Vector2(694,  424), new Vector2(880, 44 ), new Vector2(994, 44 ) }));
            lines.Add(CreateLine(10,new Vector2[] { new Vector2(0,     191), new Vector2(139,  191), new Vector2(323, 424), new Vector2(507, 86 ), new Vector2(694,  424), new Vector2(880, 191), new Vector2(994, 191) }));
            lines.Add(CreateLine(11,new Vector2[] { new Vector2(27,    86 ), new Vector2(139,  86 ), new Vector2(507, 463), new Vector2(880, 86 ), new Vector2(1023, 86 ) }));
            lines.Add(CreateLine(12,new Vector2[] { new Vector2(27,    424), new Vector2(139,  424), new Vector2(507, 86 ), new Vector2(880, 424), new Vector2(1023, 424) }));
            lines.Add(CreateLine(13,new Vector2[] { new Vector2(27,    276), new Vector2(139,  276), new Vector2(323, 86 ), new Vector2(694,  424), new Vector2(880, 276), new Vector2(1023, 276) }));
            lines.Add(CreateLine(14,new Vector2[] { new Vector2(27,    316), new Vector2(139,  316), new Vector2(323, 424), new Vector2(694,  86 ), new Vector2(880, 316), new Vector2(1023, 316) }));
            lines.Add(CreateLine(15,new Vector2[] { new Vector2(27,    127), new Vector2(139,  127), new Vector2(323, 253), new Vector2(694,  253), new Vector2(880, 127), new Vector2(1023, 127) }));
            lines.Add(CreateLine(16,new Vector2[] { new Vector2(27,    465), new Vector2(139,  465), new Vector2(323, 253), new Vector2(694,  253), new Vector2(880, 465), new Vector2(1023, 465) }));
            lines.Add(CreateLine(17,new Vector2[] { new Vector2(27,    233), new Vector2(139,  233), new Vector2(323, 86 ), new Vector2(694,  86 ), new Vector2(880, 233), new Vector2(1023, 233) }));
            lines.Add(CreateLine(18,new Vector2[] { new Vector2(27,    191), new Vector2(139,  191), new Vector2(323, 424), new Vector2(694,  424), new Vector2(880, 191), new Vector2(1023, 191) }));
            lines.Add(CreateLine(19,new Vector2[] { new Vector2(27,    86 ), new Vector2(323,  86 ), new Vector2(694, 382), new Vector2(1023, 382) }));
            lines.Add(CreateLine(20,new Vector2[] { new Vector2(27,    424), new Vector2(323,  424), new Vector2(694, 44 ), new Vector2(1023, 44 ) }));
            lines[19].active = true;
            VectorLine.SetCameraRenderTexture(renderTexture.Value as RenderTexture, new Color(1, 1, 1, 0));
            transform = Owner.transform;
        }
    }

    /// <summary>
    /// idx is 1-based and selects lineMaterials[idx - 1]. Every line gets the same width and
    /// colour, so only the material, points and depth differ per line.
    /// </summary>
    protected VectorLine CreateLine(int idx, Vector2[] points) {
        VectorLine line = new VectorLine("line" + idx, points, lineMaterials[idx - 1].Value, 46);
        line.joins = Joins.Weld;
        line.depth = idx;
        line.active = false;
        line.SetColor(new Color(0.7058824f, 0, 1, 1));
        return line;
    }

    /// <summary>
    /// Calls Draw on each line whatever its active flag is, then finishes, so each entry into the
    /// state gives one pass of drawing.
    /// </summary>
    public override void OnLateUpdate() {
        base.OnLateUpdate();

        for (int i = 0; i < lines.Count; i++) {
            lines[i].Draw();
        }

        Finish();
    }

}
