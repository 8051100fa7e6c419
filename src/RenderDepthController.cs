/*
 * Draws a five-lane battlefield from back to front. For each lane it keeps a list of animated
 * effects and a list of depth cells, and each cell groups units into back, middle and front
 * layers. The constructor seeds Unity's random generator with the given seed, builds the per-lane
 * environments and the extra features (jungle light patterns or sky clouds), then reseeds from the
 * clock. Callers place a unit in its lane's cell 0 with registerUnit, pair two units into a new
 * cell with newCell, re-sort layers with updateCell and detach units with removeUnit. While
 * rendering, any cell other than cell 0 that holds at most one unit is drawn once and then merged
 * into cell 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RenderDepthController
{
    ButtonLevel.EnvironmentType environmentType;
    /// <summary>
    /// One Environment per lane, indexed 0 to 4. Lane 0's texture prefix is also used for the
    /// building and battlefield art shared by the whole screen.
    /// </summary>
    Environment[] environments;
    /// <summary>
    /// Effects per lane. An effect stays in its list until its update call returns true.
    /// </summary>
    List<AnimatedEffectGeneric>[] laneEffects;
    /// <summary>
    /// Per-lane lists of depth cells. Cell 0 is created by the constructor and is skipped by the
    /// merge step in render, so it acts as the default cell for registered units and as the
    /// destination for merged cells. Later cells hold the pairs made by newCell.
    /// </summary>
    List<DepthCell>[] renderEntities;
    /// <summary>
    /// Air units are drawn after every lane, so they appear above all ground content.
    /// </summary>
    List<Unit> airEntities;

    /// <summary>
    /// Created only for the jungle environment. updateEffects and renderSpecial read it only under
    /// the same environment check.
    /// </summary>
    List<LightPattern> lights;
    /// <summary>
    /// Created only for the sky environment. It is used only by updateEffects and renderSky under
    /// that same check.
    /// </summary>
    CloudSystem backgroundClouds;

    public RenderDepthController(ButtonLevel.EnvironmentType _environmentType, int _randomSeed)
    {
        UnityEngine.Random.seed = _randomSeed;
        environmentType = _environmentType;
        renderEntities = new List<DepthCell>[5];
        environments = new Environment[5];
        laneEffects = new List<AnimatedEffectGeneric>[5];
        // The lane count is fixed at five. Every array here and every lane loop in render uses
        // indices 0 to 4, so a unit's getLane must return a value in that range.
        for (int i = 0; i < 5; i++)
        {
            renderEntities[i] = new List<DepthCell>();
            renderEntities[i].Add(new DepthCell());
            environments[i] = new Environment(i, environmentType);
            laneEffects[i] = new List<AnimatedEffectGeneric>();
        }
        airEntities = new List<Unit>();

        #region Extra features creation
        if (environmentType == ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01)
        {
            lights = new List<LightPattern>();
            // Integer Range excludes its upper bound, so this yields 1 to 4 patterns. At most four
            // of the five names are ever picked.
            int randomNumber = UnityEngine.Random.Range(1, 5);
            List<string> patternNames = new List<string>()
            {
                "jungle_tree_shadow1", "jungle_tree_shadow2", "jungle_tree_shadow3",
                "jungle_tree_shadow4", "jungle_tree_shadow5"
            };
            // Shuffling and then taking the first randomNumber names gives distinct patterns. For
            // example, a count of 3 picks three different shadows.
            Utilities.Shuffle(ref patternNames);
            for (int i = 0; i < randomNumber; i++)
            {
                // Positions fall in x 100–700 and y 75–400 before scaling by the interface ratio.
                lights.Add(new LightPattern(patternNames[i], new Vector2(UnityEngine.Random.Range(100f * Global.INTERFACE_SCALE_RATIO, 700f * Global.INTERFACE_SCALE_RATIO),
                    UnityEngine.Random.Range(75f * Global.INTERFACE_SCALE_RATIO, 400f * Global.INTERFACE_SCALE_RATIO))));
            }
        }
        if (environmentType == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY)
        {
            backgroundClouds = new CloudSystem();
        }
        #endregion

        // Minute plus second gives a seed from 0 to 118. For example, 12 minutes and 30 seconds
        // gives a seed of 42.
        UnityEngine.Random.seed = DateTime.Now.Minute + DateTime.Now.Second;
    }

    public void updateEffects()
    {
        // In each lane the index advances only when nothing is removed, because RemoveAt shifts
        // the next effect into the current slot.
        for (int l = 0; l < 5; l++)
        {
            int index = 0;
            while (index < laneEffects[l].Count)
            {
                AnimatedEffectGeneric e = laneEffects[l][index];
                if (e.update())
                {
                    laneEffects[l].RemoveAt(index);
                }
                else { index++; }
            }
        }
        #region Update extra features
        if (environmentType == ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01)
        {
            for (int i = 0; i < lights.Count; i++)
            {
                lights[i].update();
            }
        }
        if (environmentType == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY)
        {
            backgroundClouds.update();
        }
        #endregion
    }

    #region Special effects methods
    public void addEffect(int _lane, AnimatedEffectGeneric _effect)
    {
        laneEffects[_lane].Add(_effect);
    }
    /// <summary>
    /// The scale is applied to the last element, which is the effect just added.
    /// </summary>
    public void addEffect(int _lane, AnimatedEffectGeneric _effect, float scaleX, float scaleY)
    {
        laneEffects[_lane].Add(_effect);
        laneEffects[_lane][laneEffects[_lane].Count - 1].setScale(scaleX, scaleY);
    }
    /// <summary>
    /// Removes every effect in the lane whose getPos compares equal to _pos. The index stays put
    /// after a removal so the shifted next effect is still checked.
    /// </summary>
    public void removeEffect(int _lane, Vector2 _pos)
    {
        int count = 0;
        while (count < laneEffects[_lane].Count)
        {
            AnimatedEffectGeneric e = laneEffects[_lane][count];
            if (e.getPos() == _pos)
            {
                laneEffects[_lane].RemoveAt(count);
            }
            else { count++; }
        }
    }
    #endregion
    #region Air Entities

    /// <summary>
    /// Returns the live list rather than a copy, so callers' changes affect what render draws.
    /// </summary>
    public List<Unit> getAirEntities()
    {
        return airEntities;
    }

    public void addAirUnit(Unit u)
    {
        airEntities.Add(u);
    }

    public void removeAirUnit(Unit u)
    {
        airEntities.Remove(u);
    }

    #endregion
    #region DepthCell methods

    /// <summary>
    /// Removes u and o from whichever cells in u's lane hold them, then places both in a fresh cell
    /// at the end of the list. Only u's lane is searched, so o is expected to be in the same lane.
    /// A cell left with one unit by this step is merged into cell 0 on the next render.
    /// </summary>
    public void newCell(Unit u, Unit o)
    {
        int targetsFound = 0;
        for (int i = 0; i < renderEntities[u.getLane()].Count; i++)
        {
            if (renderEntities[u.getLane()][i].removeUnit(u))
            {
                targetsFound++;
            }
            if (renderEntities[u.getLane()][i].removeUnit(o))
            {
                targetsFound++;
            }

            // targetsFound counts across cells. For example, with u in cell 0 and o in cell 2, the
            // search still ends after cell 2.
            if (targetsFound == 2) { break; }
        }

        renderEntities[u.getLane()].Add(new DepthCell());
        renderEntities[u.getLane()][renderEntities[u.getLane()].Count - 1].addUnit(u);
        renderEntities[u.getLane()][renderEntities[u.getLane()].Count - 1].addUnit(o);
    }

    /// <summary>
    /// Removes and re-adds u in the first cell that contains it, so a changed renderLayer moves u
    /// into the matching layer list.
    /// </summary>
    public void updateCell(Unit u)
    {
        for (int i = 0; i < renderEntities[u.getLane()].Count; i++)
        {
            DepthCell cell = renderEntities[u.getLane()][i];
            if (cell.containsUnit(u))
            {
                cell.update(u);
                break;
            }
        }
    }
    /// <summary>
    /// Only u's cell is searched. Because update removes and then adds, o ends up in that cell
    /// whether or not it was already there.
    /// </summary>
    public void updateCell(Unit u, Unit o)
    {
        for (int i = 0; i < renderEntities[u.getLane()].Count; i++)
        {
            DepthCell cell = renderEntities[u.getLane()][i];
            if (cell.containsUnit(u))
            {
                cell.update(u);
                cell.update(o);
                break;
            }
        }
    }

    /// <summary>
    /// Stops at the first cell that held u.
    /// </summary>
    public void removeUnit(Unit u)
    {
        for (int i = 0; i < renderEntities[u.getLane()].Count; i++)
        {
            if (renderEntities[u.getLane()][i].removeUnit(u))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Registered units always start in cell 0 of their lane.
    /// </summary>
    public void registerUnit(Unit u)
    {
        renderEntities[u.getLane()][0].addUnit(u);
    }
    #endregion

    /// <summary>
    /// Draws the sky background, the clouds, two building areas, the lanes and the air units.
    /// Unlike render, it draws no grass, environment objects or battlefield frames.
    /// </summary>
    private void renderSky()
    {
        OpenGLUtils.push();
        OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT, 0.0f);
        OpenGLUtils.scale(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_WIDTH, 1.0f);
        Global.graphics.renderObject("sky_background");
        OpenGLUtils.pop();

        backgroundClouds.render();

        OpenGLUtils.push();
        OpenGLUtils.translate(130f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HALF_HEIGHT, 0.0f);
        OpenGLUtils.scale(Global.SCREEN_HALF_HEIGHT, Global.SCREEN_HALF_HEIGHT, 1.0f);
        Global.graphics.renderObject("sky_building_area");
        OpenGLUtils.pop();

        OpenGLUtils.push();
        OpenGLUtils.translate(Global.SCREEN_WIDTH - (130f * Global.INTERFACE_SCALE_RATIO), Global.SCREEN_HALF_HEIGHT, 0.0f);
        // The negative x scale mirrors the building sprite for the right side.
        OpenGLUtils.scale(-Global.SCREEN_HALF_HEIGHT, Global.SCREEN_HALF_HEIGHT, 1.0f);
        Global.graphics.renderObject("sky_building_area");
        OpenGLUtils.pop();

        // Lanes are drawn from 4 down to 0, so lower-index lanes cover higher ones. Within each
        // lane, effects are drawn before units.
        for (int i = 4; i >= 0; i--)
        {
            int j = 0;
            for (; j < laneEffects[i].Count; j++)
            {
                AnimatedEffectGeneric effect = laneEffects[i][j];
                effect.render();
            }

            j = 0;
            while (j < renderEntities[i].Count)
            {
                DepthCell cell = renderEntities[i][j];
                int size = cell.getSize();
                // Cell 0 is always kept. Any other cell with zero or one unit is drawn this frame,
                // merged into cell 0 and removed, and j does not advance. Example: with cells
                // [A(3), B(1), C(2)], B is drawn, its unit joins A, and C shifts to index 1 and is
                // drawn next. Cell 0 has already been drawn this frame, so the moved unit appears
                // through it from the next frame.
                if (size > 1 || j == 0)
                {
                    cell.render();
                    j++;
                }
                else
                {
                    cell.render();
                    moveUnits(cell, renderEntities[i][0]);
                    renderEntities[i].RemoveAt(j);
                }
            }
        }

        for (int i = 0; i < airEntities.Count; i++)
        {
            airEntities[i].render();
        }
    }
    /// <summary>
    /// The sky environment is drawn entirely by renderSky. Otherwise the order is: side buildings,
    /// battlefield top, each lane from back to front (grass, effects, cells, objects), jungle light
    /// rays, air units, the skirmish building in battle mode, and finally the battlefield bottom.
    /// Anything drawn later covers what came before.
    /// </summary>
    public void render()
    {
        if (environmentType == ButtonLevel.EnvironmentType.ENVIRONMENT_SKY)
        {
            renderSky();
            return;
        }

        // Render buildings and area
        OpenGLUtils.push();
        OpenGLUtils.translate(62.4f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HALF_HEIGHT, 0.0f);
        OpenGLUtils.scale(Global.SCREEN_HALF_HEIGHT, Global.SCREEN_HALF_HEIGHT, 1.0f);
        Global.graphics.renderObject(environments[0].getTexturePrefix() + "building_area_left");
        OpenGLUtils.pop();

        OpenGLUtils.push();
        OpenGLUtils.translate(Global.SCREEN_WIDTH - (62.4f * Global.INTERFACE_SCALE_RATIO), Global.SCREEN_HALF_HEIGHT, 0.0f);
        OpenGLUtils.scale(Global.SCREEN_HALF_HEIGHT, Global.SCREEN_HALF_HEIGHT, 1.0f);
        Global.graphics.renderObject(environments[0].getTexturePrefix() + "building_area_right");
        OpenGLUtils.pop();

        // Render battlefield top
        OpenGLUtils.push();
        // Centers the top strip vertically within the battle menu band at the top of the screen.
        OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HEIGHT - (Global.BATTLE_MENU_HEIGHT * 0.5f), 0.0f);
        OpenGLUtils.scale(354f * Global.INTERFACE_SCALE_RATIO, 354f * Global.INTERFACE_SCALE_RATIO, 1.0f);
        Global.graphics.renderObject(environments[0].getTexturePrefix() + "battlefield_top");
        OpenGLUtils.pop();

        // Render battle scene
        for (int i = 4; i >= 0; i--)
        {
            environments[i].renderGrass();

            int j = 0;
            for (; j < laneEffects[i].Count; j++)
            {
                AnimatedEffectGeneric effect = laneEffects[i][j];
                effect.render();
            }

            j = 0;
            while (j < renderEntities[i].Count)
            {
                DepthCell cell = renderEntities[i][j];
                int size = cell.getSize();
                if (size > 1 || j == 0)
                {
                    cell.render();
                    j++;
                }
                else
                {
                    cell.render();
                    moveUnits(cell, renderEntities[i][0]);
                    renderEntities[i].RemoveAt(j);
                }
            }
            // A lane's objects are drawn over its own units but under every lane with a lower
            // index.
            environments[i].renderObjects();
        }
        renderSpecial();
        // Render air
        for (int i = 0; i < airEntities.Count; i++)
        {
            airEntities[i].render();
        }

        // Render battlefield bottom
        if (Global.currentChapter.getGameType() == WindowGame.GameMode.BATTLE)
        {
            OpenGLUtils.push();
            OpenGLUtils.translate(725f * Global.INTERFACE_SCALE_RATIO, Global.SCREEN_HALF_HEIGHT, 0.0f);
            OpenGLUtils.scale(Global.SCREEN_HALF_HEIGHT, Global.SCREEN_HALF_HEIGHT, 1.0f);
            Global.graphics.renderObject(environments[0].getTexturePrefix() + "building_area_skirmish_right");
            OpenGLUtils.pop();
        }

        OpenGLUtils.push();
        OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.BATTLE_CARD_HALF_HEIGHT, 0.0f);
        OpenGLUtils.scale(370f * Global.INTERFACE_SCALE_RATIO, 370f * Global.INTERFACE_SCALE_RATIO, 1.0f);
        Global.graphics.renderObject(environments[0].getTexturePrefix() + "battlefield_bottom");
        OpenGLUtils.pop();
    }

    private void renderSpecial()
    {
        if (environmentType == ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01)
        {
            renderLightRays();
        }
    }
    private void renderLightRays()
    {
        for (int i = 0; i < lights.Count; i++)
        {
            lights[i].render();
        }
    }
    /// <summary>
    /// Appends each layer of source to the same layer of dest, keeping order. Source is then
    /// emptied, so each unit ends up in only one cell.
    /// </summary>
    private void moveUnits(DepthCell source, DepthCell dest)
    {
        for (int i = 0; i < source.back_layer.Count; i++)
        {
            dest.back_layer.Add(source.back_layer[i]);
        }
        source.back_layer.Clear();
        for (int i = 0; i < source.middle_layer.Count; i++)
        {
            dest.middle_layer.Add(source.middle_layer[i]);
        }
        source.middle_layer.Clear();
        for (int i = 0; i < source.front_layer.Count; i++)
        {
            dest.front_layer.Add(source.front_layer[i]);
        }
        source.front_layer.Clear();
    }
}

/// <summary>
/// Holds three layer lists that render draws in back, middle, front order. Which list a unit goes
/// into is decided by its renderLayer at the time it is added.
/// </summary>
public class DepthCell
{
    public List<Unit> back_layer, middle_layer, front_layer;
    public DepthCell()
    {
        back_layer = new List<Unit>();
        middle_layer = new List<Unit>();
        front_layer = new List<Unit>();
    }

    public int getSize()
    {
        return back_layer.Count + middle_layer.Count + front_layer.Count;
    }
    public bool containsUnit(Unit u)
    {
        if (back_layer.Contains(u) || middle_layer.Contains(u) || front_layer.Contains(u))
        {
            return true;
        }
        return false;
    }
    public void addUnit(Unit u)
    {
        // A renderLayer outside the three listed values falls to the default case, and the unit is
        // not stored.
        switch (u.renderLayer)
        {
            case Unit.Layer.BACK:
                back_layer.Add(u);
                break;
            case Unit.Layer.MIDDLE:
                middle_layer.Add(u);
                break;
            case Unit.Layer.FRONT:
                front_layer.Add(u);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Checks the layers in order and removes u from the first list that contains it, returning
    /// true. Only one occurrence is removed.
    /// </summary>
    public bool removeUnit(Unit u)
    {
        if (back_layer.Contains(u))
        {
            back_layer.Remove(u);
            return true;
        }
        if (middle_layer.Contains(u))
        {
            middle_layer.Remove(u);
            return true;
        }
        if (front_layer.Contains(u))
        {
            front_layer.Remove(u);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Re-files u under its current renderLayer. If u was not in this cell, it is simply added.
    /// </summary>
    public void update(Unit u)
    {
        removeUnit(u);
        addUnit(u);
    }

    public void render()
    {
        for (int i = 0; i < back_layer.Count; i++)
        {
            back_layer[i].render();
        }
        for (int i = 0; i < middle_layer.Count; i++)
        {
            middle_layer[i].render();
        }
        for (int i = 0; i < front_layer.Count; i++)
        {
            front_layer[i].render();
        }
    }
}

/// <summary>
/// A drifting shadow plus a light beam, both drawn with partial alpha.
/// </summary>
public class LightPattern
{
    string textureName;
    Vector2 pos;
    Vector2 posVal, rateOfChange;
    /// <summary>
    /// Bounds of ±10 scaled units around the starting position. They also set the width used by
    /// update.
    /// </summary>
    readonly Vector2 xMargins, yMargins;

    public LightPattern(string _textureName, Vector2 _pos)
    {
        textureName = _textureName;
        pos = _pos;
        xMargins = new Vector2(pos.x - (10f * Global.INTERFACE_SCALE_RATIO), pos.x + (10f * Global.INTERFACE_SCALE_RATIO));
        yMargins = new Vector2(pos.y - (10f * Global.INTERFACE_SCALE_RATIO), pos.y + (10f * Global.INTERFACE_SCALE_RATIO));
        rateOfChange = new Vector2(0.1f, 0.1f);
        // Random starting phases between 0 and pi, so patterns do not move in step.
        posVal = new Vector2(UnityEngine.Random.value * 3.14159f, UnityEngine.Random.value * 3.14159f);
        // Calling update here puts pos on its drift path before the first render.
        update();
    }

    public void render()
    {
        // The shadow is drawn at 30% alpha and the beam at 50%. The blend mode is set back to
        // replace at the end.
        OpenGLUtils.blendModeModulate(1.0f, 1.0f, 1.0f, 0.3f);
        OpenGLUtils.push();
        OpenGLUtils.translate(pos.x, pos.y, 0.0f);
        OpenGLUtils.scale(100 * Global.INTERFACE_SCALE_RATIO, 100 * Global.INTERFACE_SCALE_RATIO, 1.0f);
        Global.graphics.renderObject(textureName);
        OpenGLUtils.pop();

        OpenGLUtils.blendModeModulate(1.0f, 1.0f, 1.0f, 0.5f);
        OpenGLUtils.push();
        // The beam is offset 250 scaled units from the shadow, scaled to 350, rotated 45 degrees
        // and flipped vertically.
        OpenGLUtils.translate(pos.x + (250f * Global.INTERFACE_SCALE_RATIO), pos.y + (250f * Global.INTERFACE_SCALE_RATIO), 0.0f);
        OpenGLUtils.scale(350f * Global.INTERFACE_SCALE_RATIO, 350f * Global.INTERFACE_SCALE_RATIO, 1.0f);
        OpenGLUtils.rotate(45f, 0f, 0f, 1f);
        OpenGLUtils.scale(1f, -1f, 1f);
        Global.graphics.renderObject("light_beam");
        OpenGLUtils.pop();
        OpenGLUtils.blendModeReplace();
    }

    /// <summary>
    /// Sets pos to min plus cos(phase) times (max minus min). Because cos ranges from −1 to 1, x
    /// spans the start value −30 to +10 scaled units; with a ratio of 1 and a start x of 400, that
    /// is 370 to 410. One full cycle needs about 63 seconds of accumulated fixedDeltaTime.
    /// </summary>
    public void update()
    {
        posVal += rateOfChange * Time.fixedDeltaTime;
        pos.x = xMargins.x + (Mathf.Cos(posVal.x) * (xMargins.y - xMargins.x));
        pos.y = yMargins.x + (Mathf.Cos(posVal.y) * (yMargins.y - yMargins.x));
    }

    public Vector2 getPos()
    {
        return pos;
    }
}

public class CloudSystem
{
    /// <summary>
    /// One cloud's random position, speed, scale, mirroring and texture.
    /// </summary>
    public class CloudData
    {
        public Vector2 pos;
        public float speed, scale, orientation;
        public string textureName;

        #region Constructors
        public CloudData() : this(Global.SCREEN_WIDTH) { }
        /// <summary>
        /// maxX bounds the starting x. The default constructor spreads clouds across the full
        /// screen width, while update passes a small maxX so replacement clouds start near the left
        /// edge.
        /// </summary>
        public CloudData(float maxX)
        {
            pos = new Vector2(UnityEngine.Random.Range(0, maxX), UnityEngine.Random.Range(0, Global.SCREEN_HEIGHT));
            // Integer Range gives 5 to 19. Scaled by the ratio and multiplied by deltaTime in
            // update, this is a speed in units per second.
            speed = UnityEngine.Random.Range(5, 20) * Global.INTERFACE_SCALE_RATIO;

            // The choice from 1 to 6 sets both the scale and the texture suffix. For example, 4
            // gives a scale of 20 and the texture "sky_cloud04".
            int choice = UnityEngine.Random.Range(1, 7);
            switch (choice)
            {
                case 1:
                    scale = 70f * Global.INTERFACE_SCALE_RATIO;
                    break;
                case 2:
                    scale = 70f * Global.INTERFACE_SCALE_RATIO;
                    break;
                case 3:
                    scale = 70f * Global.INTERFACE_SCALE_RATIO;
                    break;
                case 4:
                    scale = 20f * Global.INTERFACE_SCALE_RATIO;
                    break;
                case 5:
                    scale = 70f * Global.INTERFACE_SCALE_RATIO;
                    break;
                case 6:
                    scale = 50f * Global.INTERFACE_SCALE_RATIO;
                    break;
                default:
                    scale = 50f * Global.INTERFACE_SCALE_RATIO;
                    break;
            }
            // A value of ±1 that multiplies the x scale in render, so −1 draws the cloud mirrored.
            orientation = (Utilities.randomBool() ? 1 : -1);

            textureName = "sky_cloud0" + choice;
        }
        #endregion
    }

    List<CloudData> clouds;

    #region Constructor
    /// <summary>
    /// Starts with ten clouds spread over the whole screen.
    /// </summary>
    public CloudSystem()
    {
        clouds = new List<CloudData>();
        for (int i = 0; i < 10; i++)
        {
            clouds.Add(new CloudData());
        }
    }
    #endregion

    #region Update methods

    /// <summary>
    /// Clouds past the right edge are removed, and the rest move right by speed times deltaTime. At
    /// most one new cloud is added per call, so the count climbs back to ten gradually.
    /// </summary>
    public void update()
    {
        int index = 0;
        while (index < clouds.Count)
        {
            CloudData d = clouds[index];
            if (d.pos.x > Global.SCREEN_WIDTH)
            {
                clouds.RemoveAt(index);
            }
            else
            {
                d.pos.x += d.speed * Time.deltaTime;
                index++;
            }
        }
        if (clouds.Count < 10)
        {
            clouds.Add(new CloudData(10f * Global.INTERFACE_SCALE_RATIO));
        }
    }
    #endregion

    #region Render methods

    public void render()
    {
        for (int i = 0; i < clouds.Count; i++)
        {
            CloudData d = clouds[i];
            OpenGLUtils.push();
            OpenGLUtils.translate(d.pos.x, d.pos.y, 0f);
            OpenGLUtils.scale(d.scale * d.orientation, d.scale, 1f);
            Global.graphics.renderObject(d.textureName);
            OpenGLUtils.pop();
        }
    }
    #endregion
}
