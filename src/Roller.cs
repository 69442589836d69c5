/*
 * Holds the shared base for one-axis drag scrolling with inertia. Awake calls Init, which runs
 * InternalInit once to cache the transform and start position, compute the subclass factors and
 * disable the component. Pressed re-enables it so that Update runs. Subclasses turn drags into
 * speed and coordinate changes, and Update moves, damps and clamps the coordinate before ApplyMove
 * writes it to the transform.
 */
using UnityEngine;

public abstract class Roller : MonoBehaviour {
    protected Transform tf;

    public float speedFactor = 1f;
    protected float speedSleepTreshold = 0.005f;
    protected float normalizeFactor = 1f;

    public float start;
    public float end;
    public bool reverse;

    protected Vector3 initialPosition;

    protected float currentCoord;
    protected float speed;
    protected bool isHeld;

    protected Vector2 lastTouchPoint;

    private bool initialized;

    void Awake() {
        Init();
    }

    public virtual void Init() {
        if (!initialized) {
            InternalInit();
            initialized = true;
        }
    }

    protected virtual void InternalInit() {
        tf = transform;
        initialPosition = tf.localPosition;
		CalcFactors();

		// Disabling stops Update until the first Pressed; nothing here disables it again
		// afterwards.
		enabled = false;
    }

    protected abstract void CalcFactors();

    public virtual void Pressed(Vector2 touchPoint) {
        enabled = true;
        isHeld = true;
        lastTouchPoint = touchPoint;
    }

    public virtual void Released() {
        isHeld = false;
    }

    public abstract void Dragged(Vector2 touchPoint);

    void Update() {
        if (!isHeld) {
            currentCoord += speed;
            // Hitting either bound pins the coordinate to the bound and kills the speed, so the
            // roller stops dead at start and end.
            if (currentCoord > end) {
                currentCoord = end;
                speed = 0;
            } else if (currentCoord < start) {
                currentCoord = start;
                speed = 0;
            } else {
                // isHeld is false in this branch, so the factor is 0.9: a speed of 0.1 becomes
                // 0.09 and then 0.081 over later frames, decaying per frame rather than per
                // second.
                speed = speed * (isHeld ? 0.75f : 0.9f);
            }
        } else {
            // While held, the speed still damps faster at 0.75 per frame, and drags can push past
            // the bounds until the next clamp.
            speed = speed * 0.75f;

            if (currentCoord > end) {
                currentCoord = end;
                speed = 0;
            } else if (currentCoord < start) {
                currentCoord = start;
                speed = 0;
            }
        }

        ApplyMove();
    }

    protected abstract void ApplyMove();

    public virtual void MoveToStart() {
        currentCoord = start;
        speed = 0;

        ApplyMove();
    }

    public virtual void MoveToEnd() {
        currentCoord = end;
        speed = 0;

        ApplyMove();
    }
}
