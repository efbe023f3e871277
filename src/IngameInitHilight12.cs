using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Vectrosity;

/*
 * INGAME INIT HILIGHT
 */

public class IngameInitHilight12 : IngameHilightBase
{
    [RequiredField]
    public FsmMaterial lineMaterial;

    [RequiredField]
    public FsmTexture renderTexture;

    public Color[] lineColors;

    public override void OnEnter()
    {
        base.OnEnter();

        // The lines are built only while hilightLines is null, so lineColors needs at least 15
        // entries on that first run.
        if (hilightLines == null)
        {
            hilightLines = new List<VectorLine>();
            //Init lines
            hilightLines.Add(CreateLine(1, new Vector2[] {
				new Vector2(58,241),
				new Vector2(926,241)}, lineColors[0]));

            hilightLines.Add(CreateLine(2, new Vector2[] {
				new Vector2(80,384),
				new Vector2(926,384)}, lineColors[1]));

            hilightLines.Add(CreateLine(3, new Vector2[] {
				new Vector2(64,86),
				new Vector2(926,86)}, lineColors[2]));

            hilightLines.Add(CreateLine(4, new Vector2[] {
				new Vector2(60,431),
				new Vector2(168,431),
				new Vector2(508,75),
				new Vector2(848,431),
				new Vector2(926,431)}, lineColors[3]));

            hilightLines.Add(CreateLine(5, new Vector2[] {
				new Vector2(80,37),
				new Vector2(168,37),
				new Vector2(508,401),
				new Vector2(848,37),
				new Vector2(926,37)}, lineColors[4]));


            hilightLines.Add(CreateLine(6, new Vector2[] {
				new Vector2(82,287),
				new Vector2(168,287),
				new Vector2(338,401),
				new Vector2(678,401),
				new Vector2(848,287),
				new Vector2(926,287)}, lineColors[5]));

            hilightLines.Add(CreateLine(7, new Vector2[] {
				new Vector2(86,188),
				new Vector2(168,188),
				new Vector2(338,75),
				new Vector2(678,75),
				new Vector2(848,188),
				new Vector2(926,188)}, lineColors[6]));


            hilightLines.Add(CreateLine(8, new Vector2[] {
				new Vector2(92,401),
				new Vector2(338,401),
				new Vector2(678,86),
				new Vector2(956,86)}, lineColors[7]));

            hilightLines.Add(CreateLine(9, new Vector2[] {
				new Vector2(92,75),
				new Vector2(338,75),
				new Vector2(678,381),
				new Vector2(934,381)}, lineColors[8]));

            hilightLines.Add(CreateLine(10, new Vector2[] {
				new Vector2(92,257),
				new Vector2(168,257),
				new Vector2(338,75),
				new Vector2(678,401),
				new Vector2(848,257),
				new Vector2(938,257)}, lineColors[9]));

            hilightLines.Add(CreateLine(11, new Vector2[] {
				new Vector2(92,211),
				new Vector2(168,211),
				new Vector2(338,401),
				new Vector2(678,75),
				new Vector2(848,211),
				new Vector2(960,211)}, lineColors[10]));

            hilightLines.Add(CreateLine(12, new Vector2[] {
				new Vector2(92,337),
				new Vector2(168,337),
				new Vector2(338,237),
				new Vector2(678,237),
				new Vector2(848,337),
				new Vector2(958,337)}, lineColors[11]));

            hilightLines.Add(CreateLine(13, new Vector2[] {
				new Vector2(92,127),
				new Vector2(168,127),
				new Vector2(338,237),
				new Vector2(678,237),
				new Vector2(848,127),
				new Vector2(936,127)}, lineColors[12]));

            hilightLines.Add(CreateLine(14, new Vector2[] {
				new Vector2(92,431),
				new Vector2(168,431),
				new Vector2(338,75),
				new Vector2(508,431),
				new Vector2(678,75),
				new Vector2(848,431),
				new Vector2(954,431)}, lineColors[13]));

            hilightLines.Add(CreateLine(15, new Vector2[] {
				new Vector2(92,39),
				new Vector2(168,39),
				new Vector2(338,401),
				new Vector2(508,39),
				new Vector2(678,401),
				new Vector2(848,39),
				new Vector2(938,39)}, lineColors[14]));

            VectorLine.SetCameraRenderTexture(renderTexture.Value as RenderTexture, new Color(1, 1, 1, 0));
        }
        else
        {
            // Assumes the list built earlier holds all 15 lines.
            for (int i = 0; i < 15; i++)
            {
                hilightLines[i].active = false;
            }
        }

        if (hilightCells == null)
            hilightCells = new GameObject[15];
        Transform hilightScreen = Owner.transform;

        for (int i = 1; i <= 15; i++)
        {
            // A missing child makes Find return null, and reading gameObject then throws.
            hilightCells[i - 1] = hilightScreen.Find("Line " + i).gameObject;
        }

        base.Finish();
    }

    /// <summary>
    /// Builds one continuous polyline through the points, 50 wide, with welded joins at its
    /// corners. Its name and depth come from idx, and it starts inactive until a highlight turns it
    /// on.
    /// </summary>
    protected VectorLine CreateLine(int idx, Vector2[] points, Color color)
    {
        VectorLine line = new VectorLine("line" + idx, points, color, lineMaterial.Value, 50.0f, LineType.Continuous);
        line.joins = Joins.Weld;
        line.depth = idx;
        line.active = false;
        return line;
    }
}
