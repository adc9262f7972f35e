/*
 * A grid bubble that knows its row-major cell Index and changes its look by swapping renderer
 * materials taken from LevelController.Object, according to its colour type, its power and its
 * infection state. HandlePower turns the bubble's power into a list of other bubbles' indexes read
 * from LevelController.Object.Grid, and callers act on that list, since this script destroys
 * nothing but itself. Explode and ExplodeIn remove the bubble with a particle burst, and
 * IsExploding stops a second run. StartToShift sets a target and a timer, and Update then uses
 * them to slide the bubble each frame.
 */
using Assets.Scripts;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BubbleController : BaseObject {
    /*
     * ---------------------------------------------
     * 
     * Variables
     * 
     * ----------------------------------------------
     */
    public int PointsForDestroying;
    public BubbleTypes BubbleType;
    private BubblePowers _bubblePower;
    private bool _isInfected;
    /// <summary>
    /// Material saved at infection and restored when the infection clears; it stays null until the
    /// first infection.
    /// </summary>
    private Material _preInfectedMaterial;
    private bool _isSelected;
    public GameObject ParticleEffect;
    /// <summary>
    /// Row-major cell number: x is Index % GridWidth and y is Index / GridWidth, so with GridWidth
    /// 6, Index 14 is column 2, row 2.
    /// </summary>
    private int _index;
    private Vector3 _originalScale = new Vector3();
    private Vector2 _posToShiftTo = new Vector2();
    private Vector2 _startingPosToShiftFrom = new Vector2();
    private float _shiftTimer;
    /// <summary>
    /// Length of a shift in seconds; StartToShift copies it into ShiftTimer, which Update counts
    /// down.
    /// </summary>
    private float _shiftTimeToTake = 0.5f;
    private bool _isExploding;

    /*
     * ---------------------------------------------
     * 
     * Accessors / Mutators
     * 
     * ----------------------------------------------
     */
    public BubblePowers BubblePower {
        get { return _bubblePower; }
        private set { _bubblePower = value; }
    }

    public bool IsInfected {
        get { return _isInfected; }
        private set { _isInfected = value; }
    }

    public Material PreInfectedMaterial {
        get { return _preInfectedMaterial; }
        set { _preInfectedMaterial = value; }
    }

    public bool IsSelected {
        get { return _isSelected; }
        set { _isSelected = value; }
    }

    public Vector3 OriginalScale {
        get { return _originalScale; }
        set { _originalScale = value; }
    }

    public int Index {
        get { return _index; }
        set { _index = value; }
    }

    public Vector2 PosToShiftTo {
        get { return _posToShiftTo; }
        set { _posToShiftTo = value; }
    }

    public Vector2 StartingPosToShiftFrom {
        get { return _startingPosToShiftFrom; }
        set { _startingPosToShiftFrom = value; }
    }

    public float ShiftTimer {
        get { return _shiftTimer; }
        set { _shiftTimer = value; }
    }

    public float ShiftTimeToTake {
        get { return _shiftTimeToTake; }
        set { _shiftTimeToTake = value; }
    }

    public bool IsExploding {
        get { return _isExploding; }
        set { _isExploding = value; }
    }

    /*
     * ---------------------------------------------
     * 
     * Methods
     * 
     * ----------------------------------------------
     */
    public void SetIsInfected(bool isInfected) {
        var renderer = GetComponent<Renderer>();

        // Play the explosion effect when the infection is cleared
        if (IsInfected && !isInfected) {
            PlayExplosionParticleEffect();
        }

        if (isInfected) {
            // Re-infecting an infected bubble returns before saving the material, so
            // PreInfectedMaterial still holds the uninfected one.
            if (IsInfected) {
                return;
            }

            PreInfectedMaterial = renderer.material;

            // Plain bubbles switch to their colour's infected material; an Empty type matches no
            // branch and keeps its material while still being marked infected.
            if (BubblePower == BubblePowers.None) {
                if (BubbleType == BubbleTypes.Red) {
                    renderer.material = LevelController.Object.matBubbleRedInfected;
                } else if (BubbleType == BubbleTypes.Yellow) {
                    renderer.material = LevelController.Object.matBubbleYellowInfected;
                } else if (BubbleType == BubbleTypes.Green) {
                    renderer.material = LevelController.Object.matBubbleGreenInfected;
                } else if (BubbleType == BubbleTypes.Blue) {
                    renderer.material = LevelController.Object.matBubbleBlueInfected;
                } else if (BubbleType == BubbleTypes.Black) {
                    renderer.material = LevelController.Object.matBubbleBlackInfected;
                }
            } else {
                // Create a material to work with, with the proper texture and color for this bubble
                Texture texture = renderer.material.mainTexture;
                // The texture was read before this swap because the infected material would
                // otherwise replace it.
                renderer.material = LevelController.Object.matInfectedNoTexture;
                renderer.material.mainTexture = texture;
            }
        } else if (PreInfectedMaterial != null) {
            // Clearing restores the saved material; a bubble that was never infected has a null
            // PreInfectedMaterial and keeps its current one.
            renderer.material = PreInfectedMaterial;
        }

        IsInfected = isInfected;
    }

    public void SetPower(BubblePowers power) {
        Material bubbleMaterial = null;
        // The power is stored even for Empty bubbles, which then return without touching the
        // material.
        BubblePower = power;

        switch (BubbleType) {
            case BubbleTypes.Empty: {
                    return;
                }
            case BubbleTypes.Red: {
                    // Each colour's array is indexed by the power's integer value, so its order
                    // must match BubblePowers: a power with value 2 takes element 2, and an array
                    // that is too short throws IndexOutOfRangeException.
                    bubbleMaterial = LevelController.Object.BubbleRedMaterials[(int)power];
                    break;
                }
            case BubbleTypes.Yellow: {
                    bubbleMaterial = LevelController.Object.BubbleYellowMaterials[(int)power];
                    break;
                }
            case BubbleTypes.Green: {
                    bubbleMaterial = LevelController.Object.BubbleGreenMaterials[(int)power];
                    break;
                }
            case BubbleTypes.Blue: {
                bubbleMaterial = LevelController.Object.BubbleBlueMaterials[(int)power];
                break;
            }
            case BubbleTypes.Black: {
                bubbleMaterial = LevelController.Object.BubbleBlackMaterials[(int)power];
                break;
            }
            default: {
                // An unmatched type leaves bubbleMaterial null, and that null is still assigned to
                // the renderer below.
                Debug.LogErrorFormat("Failed to find Bubble Type: '{0}'", BubbleType);
                break;
            }
        }

        var renderer = GetComponent<Renderer>();
        renderer.material = bubbleMaterial;
    }

    public void Explode() {
        // Guards against a second call, such as a direct Explode after ExplodeIn, so the effect
        // and Destroy happen once.
        if (IsExploding) {
            return;
        }

        IsExploding = true;
        PlayExplosionParticleEffect();
        Destroy(gameObject);
    }

    public void ExplodeIn(float seconds) {
        // Invoke finds Explode by name, so renaming that method breaks this call without a compile
        // error.
        Invoke("Explode", seconds);
    }

    public void Select(bool selected) {
        IsSelected = selected;
        // Calls must alternate, since the scale is captured at selection: from scale 1,
        // Select(true) records 1 and grows to 1.1, but a second Select(true) records 1.1 and grows
        // to 1.21, and deselecting then leaves 1.1.
        if (IsSelected) {
            OriginalScale = transform.localScale;
            transform.localScale *= 1.1f;
        }
        else {
            transform.localScale = OriginalScale;
        }
    }

    // Create a new point to shift positions to
    public void StartToShift(Vector2 shiftPosition) {
        PosToShiftTo = shiftPosition;
        // The shift starts from the current position and changes only x and y; calling again
        // mid-shift restarts from wherever the bubble is.
        StartingPosToShiftFrom = transform.position;
        ShiftTimer = ShiftTimeToTake;
    }

    // Gets a list of the indexes to explode via the bubble's power
    public List<int> HandlePower() {
        // Stays null for None, ExplodeAll, RefillScreen and unknown powers, so callers must check
        // for null; the lists never include this bubble's own Index.
        List<int> indexes = null;

        switch (BubblePower) {
            case BubblePowers.None: {
                break;
            }
            case BubblePowers.VerticalExplode: {
                indexes = VerticalExplode();
                break;
            }
            case BubblePowers.HoriztonalExplode: {
                indexes = HoriztonalExplode();
                break;
            }
            case BubblePowers.AreaExplode: {
                indexes = AreaExplode();
                break;
            }
            case BubblePowers.ExplodeAll: {
                ExplodeAll();
                break;
            }
            case BubblePowers.RefillScreen: {
                RefillScreen();
                break;
            }
            default: {
                Debug.LogErrorFormat("Failed to find Bubble Power: '{0}'", BubblePower);
                break;
            }
        }

        return indexes;
    }

    /*
     * ---------------------------------------------
     * 
     * Unity Methods
     * 
     * ----------------------------------------------
     */
    private void Start() {
        OriginalScale = transform.localScale;
    }

    private void Update() {
        // Moves only after StartToShift has set a positive timer; Mathf.Lerp clamps its factor to
        // 0..1, so the bubble never passes PosToShiftTo, and z is kept.
        if (ShiftTimer > 0) {
            ShiftTimer -= Time.deltaTime;
            Vector3 newPos = transform.position;
            float delta = Mathf.Abs(1 - ShiftTimeToTake/ShiftTimer);
            newPos.x = Mathf.Lerp(StartingPosToShiftFrom.x, PosToShiftTo.x, delta);
            newPos.y = Mathf.Lerp(StartingPosToShiftFrom.y, PosToShiftTo.y, delta);
            transform.position = newPos;
        }
    }

    /*
     * ---------------------------------------------
     * 
     * Private Methods
     * 
     * ----------------------------------------------
     */
    private void PlayExplosionParticleEffect() {
        Vector3 particlePos = transform.position;
        // The effect spawns one unit lower on z than the bubble; ParticleEffect needs a
        // ParticleSystem on its root, or Play throws, and the instance is destroyed after one
        // second.
        particlePos.z--;
        var particle = Instantiate(ParticleEffect, particlePos, Quaternion.identity) as GameObject;
        var particleSystem = particle.GetComponent<ParticleSystem>();
        particleSystem.Play();
        DestroyObject(particleSystem.gameObject, 1);
    }

    private List<int> VerticalExplode() {
        List<int> verticalIndexes = new List<int>();
        // Scans every row of this bubble's column, skipping empty cells and itself; with GridWidth
        // 6 and Index 14 that is column 2. The indexes come from each occupant's own Index field,
        // so they are right only while those fields match the grid.
        int x = Index % LevelController.Object.GridWidth;
        for (int y = 0; y < LevelController.Object.GridHeight; ++y) {
            if (LevelController.Object.Grid[x][y] != null) {
                int index = LevelController.Object.Grid[x][y].Script.Index;
                if (index == Index) {
                    continue;
                }
                else {
                    verticalIndexes.Add(index);
                }
            }
        }

        return verticalIndexes;
    }

    private List<int> HoriztonalExplode() {
        List<int> horizontalIndexes = new List<int>();
        // Row from Index: GridWidth 6 and Index 14 give row 2, and the whole row is then scanned
        // the same way as a column.
        int y = Index / LevelController.Object.GridWidth;
        for (int x = 0; x < LevelController.Object.GridWidth; ++x) {
            if (LevelController.Object.Grid[x][y] != null) {
                int index = LevelController.Object.Grid[x][y].Script.Index;
                if (index == Index) {
                    continue;
                }
                else {
                    horizontalIndexes.Add(index);
                }
            }
        }

        return horizontalIndexes;
    }

    private List<int> AreaExplode() {
        List<int> indexes = new List<int>();
        // Checks up to eight neighbours in the order top-left, top, top-right, left, bottom-left,
        // right, bottom and bottom-right, where top means y - 1. Each check tests bounds before it
        // reads the grid, so edge cells yield fewer; for example, the corner at x 0, y 0 yields
        // only right, bottom and bottom-right.
        int x = Index % LevelController.Object.GridWidth;
        int y = Index / LevelController.Object.GridWidth;

        // Top Left
        if (x > 0 && y > 0 && LevelController.Object.Grid[x - 1][y - 1] != null) {
            indexes.Add(LevelController.Object.Grid[x - 1][y - 1].Script.Index);
        }
        // Top
        if (y > 0 && LevelController.Object.Grid[x][y-1] != null) {
            indexes.Add(LevelController.Object.Grid[x][y - 1].Script.Index);
        }
        // Top Right
        if (x < LevelController.Object.GridWidth - 1 && y > 0 && LevelController.Object.Grid[x + 1][y - 1] != null) {
            indexes.Add(LevelController.Object.Grid[x + 1][y - 1].Script.Index);
        }
        // Left
        if (x > 0 && LevelController.Object.Grid[x - 1][y] != null) {
            indexes.Add(LevelController.Object.Grid[x - 1][y].Script.Index);
        }
        // Bottom Left
        if (x > 0 && y < LevelController.Object.GridHeight - 1 && LevelController.Object.Grid[x - 1][y + 1] != null) {
            indexes.Add(LevelController.Object.Grid[x - 1][y + 1].Script.Index);
        }
        // Right
        if (x < LevelController.Object.GridWidth - 1 && LevelController.Object.Grid[x + 1][y] != null) {
            indexes.Add(LevelController.Object.Grid[x + 1][y].Script.Index);
        }
        // Bottom
        if (y < LevelController.Object.GridHeight - 1 && LevelController.Object.Grid[x][y + 1] != null) {
            indexes.Add(LevelController.Object.Grid[x][y + 1].Script.Index);
        }
        // Bottom Right
        if (x < LevelController.Object.GridWidth - 1 && y < LevelController.Object.GridHeight - 1 && LevelController.Object.Grid[x + 1][y + 1] != null) {
            indexes.Add(LevelController.Object.Grid[x + 1][y + 1].Script.Index);
        }

        return indexes;
    }

    private void ExplodeAll() {

    }

    private void RefillScreen() {

    }
}
