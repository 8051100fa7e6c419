/*
 * Builds a jagged lightning bolt between two points by recursively splitting the segment at
 * randomly displaced midpoints, then fades it over Lightning.BEAM_TIME. The constructor fills the
 * primary and secondary beam lists once. Each render call draws them with a brightness taken from
 * a piecewise-linear curve and advances the bolt's own clock, which Lightning reads to discard the
 * bolt. Archer bolts are a single straight primary beam with no secondary pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bolt {
    public static readonly int SMOOTHNESS = 3;

    private Vector2 start;
    private Vector2 end;

    private List<Beam> primaryBeams;
    private List<Beam> secondaryBeams;

    private bool bArcher;

    private float currentTime;
    private float brightness;

    // Brightness Graph
    private float[] brightnessGraphX = new float[] { 0.0f, 0.25f, 0.70f, 1.0f };
    /// <summary>
    /// Brightness curve, joined linearly: it starts at 0.75, rises to 1 at a quarter of a pass,
    /// falls to 0.8 at 0.7 and reaches 0 at the end.
    /// </summary>
    private float[] brightnessGraphY = new float[] { 0.75f, 1.00f, 0.80f, 0.0f };

    public Bolt(Vector2 _start, Vector2 _end) : this(_start, _end, false){
    }
    
    public Bolt(Vector2 _start, Vector2 _end, bool _bArcher){
        bArcher = _bArcher;
        currentTime = 0;
        brightness = 1;

        start = _start;
        end = _end;
        primaryBeams = new List<Beam>();
        secondaryBeams = new List<Beam>();

        int subdivisions = 0;

        if (bArcher) {
            subdivisions = 0;

            //Create primary bolt
            generateBeams(start, end, 0.9f, subdivisions, primaryBeams);
        } else {
            //Enough subdivisions to strech the distance
            float distance = (end - start).magnitude;
            // Division comes before the scale factor: a 1000-unit bolt at ratio 1 gives 5 + 3 = 8,
            // held to 5 below; an 80-unit bolt gives 3, then 2 after the short-bolt decrement.
            subdivisions = (int)(distance / 200 * Global.INTERFACE_SCALE_RATIO) + SMOOTHNESS;
            //If this is a small bolt, it might have too many subdivisions
            if (distance < 100 * Global.INTERFACE_SCALE_RATIO) {
                --subdivisions;
            }
            // Both passes use this depth, but each generateBeams call draws its own random offsets
            // and branches, so the secondary bolt takes a different path between the same
            // endpoints.
            subdivisions = Utilities.constrain(subdivisions, 0, 5);

            //Create primary bolt
            generateBeams(start, end, 0.9f, subdivisions, primaryBeams);

            //Create secondary bolt
            generateBeams(start, end, 0.9f, subdivisions, secondaryBeams);
        }
    }
    
    public void render() {
        float percentage = 0.0f;

        // With BEAM_TIME 0.7 the primary pass runs from 0 to 0.525 s and the secondary from 0.175
        // to 0.7 s, each mapped to 0–1 over 0.525 s, so the two overlap in the middle.
        if (currentTime <= 0.75f * Lightning.BEAM_TIME) {
            percentage = currentTime / (Lightning.BEAM_TIME * 0.75f);
            percentage = Utilities.constrain(percentage, 0.0f, 1.0f);
            brightness = calculateBrightness(percentage);

            for (int i = 0; i < primaryBeams.Count; ++i) {
                primaryBeams[i].render(brightness, bArcher);
            }
        }
        if (!bArcher && currentTime >= 0.25f * Lightning.BEAM_TIME) {
            percentage = (currentTime - 0.25f * Lightning.BEAM_TIME) / (Lightning.BEAM_TIME * 0.75f);
            percentage = Utilities.constrain(percentage, 0.0f, 1.0f);
            brightness = calculateBrightness(percentage);

            for (int i = 0; i < secondaryBeams.Count; ++i) {
                secondaryBeams[i].render(brightness, bArcher);
            }
        }

        currentTime += Time.deltaTime;
    }

    public float getCurrentTime() {
        return currentTime;
    }

    /*****************
     * Private Methods
     *****************/
    /// <summary>
    /// Generates two beams or recurses.
    /// </summary>
    private void generateBeams(Vector2 v1, Vector2 v2, float intensity, int subdivisions, List<Beam> outputBeams) {
        // Depth n gives 2^n beams along the main path before any branches; at zero the segment
        // becomes one Beam.
        if (subdivisions > 0) {
            Vector2 middle = getSplittingPoint(v1, v2);
            generateBeams(v1, middle, intensity, subdivisions - 1, outputBeams);
            generateBeams(middle, v2, intensity, subdivisions - 1, outputBeams);

            //Creating branch
            if (Random.value < 0.3f) {
                Vector2 direction = middle - v1;
                float length = direction.magnitude; // ensure branches are proportional
                direction.Normalize();

                float rotateAmount = 0.0f;
                if (bArcher) {
                    // Integer Random.Range excludes its maximum, so archer branches turn -5 to 4
                    // degrees and others -25 to 24.
                    rotateAmount = Random.Range(0, 10) - 5;
                } else {
                    rotateAmount = Random.Range(0, 50) - 25;
                }

                //Rotate Matrix
                float s = Mathf.Sin(rotateAmount * 3.14159f / 180f);
                float c = Mathf.Cos(rotateAmount * 3.14159f / 180f);

                //Rotated vector = [x cos -y sin; x sin + y cos]
                float x = direction.x * c - direction.y * s;
                float y = direction.x * s + direction.y * c;

                Vector2 rotatedDirection = new Vector2(x, y);

                float branchLength = Utilities.constrain(Random.value, 0.7f, 0.95f);
                Vector2 middle2 = middle + rotatedDirection * (length * branchLength);
                // Branches leave the split point along the first half's turned direction for 0.7
                // to 0.95 of its length, with 0.7 of the intensity and one level less depth.
                generateBeams(middle, middle2, intensity * 0.7f, subdivisions - 1, outputBeams);
            }
        } else {
            //Reached our maximum subdivision, so create the beams
            outputBeams.Add(new Beam(v1, v2, intensity));
        }
    }

    /// <summary>
    /// Get a vector for a beam split
    /// </summary>
    private Vector2 getSplittingPoint(Vector2 v1, Vector2 v2) {
        Vector2 middle = new Vector2();

        //Midpoint
        Vector2 middleLine = (v1 + v2) * 0.5f;

        // Trigonometric Normal Distribution
        Vector2 normal;
        Vector2 normalLine;

        // Horizontal segments are caught first so slope is never zero in -1/slope; vertical ones
        // reach the last branch, which keeps the slope division off zero.
        if (v2.y == v1.y) {
            normalLine = new Vector2(0, 1);
        } else if (v2.x != v1.x) {

            float slope = (v2.y - v1.y) / (v2.x - v1.x);
            float normalSlope = -1.0f / slope;

            normal = new Vector2();
            normal.x = middleLine.x + 10;
            normal.y = normalSlope * (normal.x - middleLine.x) + middleLine.y;

            normalLine = normal - middleLine;
            normalLine.Normalize();
        } else {
            normalLine = new Vector2(1, 0);
        }

        float distance = (v2 - v1).magnitude;
        // The offset is 5% to 15% of the length along the normal, on a random side: for (0,0) to
        // (100,100) the normal is (0.707, -0.707) or its negative, moved 7 to 21 units.
        float delta = Utilities.constrain(Random.value, 0.05f, 0.15f) * distance;

        int sign = (Random.Range(0, 2) == 0) ? 1 : -1;

        normalLine *= sign;

        middle = middleLine + normalLine * delta;
        return middle;
    }

    private float calculateBrightness(float percentage) {
        float brightness = 0.0f;
        for (int i = 0; i < brightnessGraphX.Length; ++i) {
            // Interpolates between the previous graph point and the first one past percentage: at
            // 0.5, s ≈ 0.56 and brightness ≈ 0.89. At 1.0 no point is greater, so 0 is returned.
            if (brightnessGraphX[i] > percentage) {
                if (i > 0) {
                    //Interpolate
                    float s = (percentage - brightnessGraphX[i - 1]) / (brightnessGraphX[i] - brightnessGraphX[i - 1]);
                    brightness = brightnessGraphY[i - 1] + s * (brightnessGraphY[i] - brightnessGraphY[i - 1]);
                }
                break;
            }
        }
        return brightness;
    }
}
