/*
 * Drives one obstacle block. Setters store a launch speed, a drag or boomerang mode, spin, delay
 * and offset. TriggerMotion then runs a coroutine that waits out the delay. After that it either
 * gives the rigidbody one velocity or, when the boomerang factor is nonzero, lets Update steer it
 * along a sine-based path every frame. The first hit on anything but the floor hands the block
 * back to plain physics. Separately, Update adds one coin to the player's count once the block's z
 * reaches 4.5. Setters that derive values from spdVec must run after the call that sets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : MonoBehaviour {
    private PlayerController playerCs;
    /// <summary>
    /// Seconds to wait before motion starts; setters store tenths, so entryTime 15 gives 1.5
    /// seconds.
    /// </summary>
    private float delay = 0.0f;
    /// <summary>
    /// Boomerang rate in tenths; zero selects a single launch velocity, any other value selects the
    /// oscillating path driven by Update.
    /// </summary>
    private float bmrg;
    /// <summary>
    /// Time.time at the moment the oscillation began, so every path has phase zero at its start.
    /// </summary>
    private float startingTime;

    /// <summary>
    /// Launch velocity, or the amplitude of the swing when bmrg is nonzero.
    /// </summary>
    private Vector3 spdVec;
    /// <summary>
    /// spdVec turned a quarter turn clockwise in the XY plane, (y, -x), with the same length; it is
    /// the sideways axis used by patterns 1 and 2.
    /// </summary>
    private Vector3 symmetricVec;
    private Vector3 startPos;
    private Vector3 rot;

    private int pattern;
    private bool hasContinuousMotion;

    /// <summary>
    /// Cleared after the first coin, so each obstacle pays at most once.
    /// </summary>
    private bool isDropOut = true;

    public bool isMovingObject;

    /// <summary>
    /// i is compared with an offset in setAsMovingObject; j sets the game-over line when the player
    /// hits this block.
    /// </summary>
    public int i;
    public int j;

    public Rigidbody rigid;


    void Start()
    {
        playerCs = GameObject.Find("Player").transform.Find("Sphere").GetComponent<PlayerController>();
    }

    void Update()
    {
        if (isDropOut)
        {
            // The coin is counted on the first frame with z at or above 4.5, and the cleared flag
            // blocks any repeat.
            if (transform.position.z >= 4.5f)
            {
                isDropOut = false;
                playerCs.gamesGoldCount++;
                playerCs.gamesLabel.text = "本局金币：" + playerCs.gamesGoldCount;
            }
        }
        if (!hasContinuousMotion)
            return;

        // Each pattern's path starts at startPos.
        switch (pattern)
        {
            // Pattern 1 adds symmetricVec times (1 - cos). Because the two vectors are
            // perpendicular and equal in length, the block circles a centre one radius to the side
            // of startPos.
            case 1:
                rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * 0.5f * bmrg) - symmetricVec * Mathf.Cos((Time.time - startingTime) * 0.5f * bmrg) + symmetricVec);
                break;
            // Pattern 2 adds a sideways wobble at twice the main frequency with amplitude
            // 0.2·bmrg·|spdVec|, which traces a figure eight; bmrg 1 gives a 0.2 scale.
            case 2:
                rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * 0.5f * bmrg) + symmetricVec * bmrg * 0.2f * Mathf.Sin((Time.time - startingTime) * bmrg));
                break;
            // Any other pattern swings back and forth along spdVec; with bmrg 1 one full swing
            // takes 4π, about 12.6 seconds.
            default:
                rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * 0.5f * bmrg));
                break;
        }
    }

    /// <summary>
    /// Planar setup in one call; every argument is an integer editor value in tenths or degrees.
    /// </summary>
    public void SetMotionElements(int entryTime, int direction, int speed, int frictionOrPattern, int boomerang, int rotation)
    {
        isMovingObject = true;

        gameObject.SetLayer("Outsiders");
        rigid.transform.GetChild(0).tag = "Trig";

        // Direction is in degrees within XY and speed is scaled by 0.083: speed 12 at 90 degrees
        // gives (0, 0.996, 0).
        spdVec = speed * Mathf.Cos(Mathf.Deg2Rad * direction) * Vector2.right * 0.083f + speed * Mathf.Sin(Mathf.Deg2Rad * direction) * Vector2.up * 0.083f;

        // With no boomerang the fourth argument is drag in tenths; otherwise it picks the pattern
        // and both drags are set to zero.
        if(boomerang == 0)
        {
            rigid.angularDrag = frictionOrPattern / 10f;
            rigid.drag = frictionOrPattern / 10f;
        }
        else
        {
            pattern = frictionOrPattern;
            symmetricVec = new Vector2(spdVec.y, -spdVec.x);
            rigid.angularDrag = 0;
            rigid.drag = 0;
        }

        rot = new Vector3(0, 0, rotation * 5f);

        delay = entryTime / 10f;
        bmrg = boomerang / 10f;
        
    }

    IEnumerator ApplyMotion()
    {
        // While the block waits, its child carries the tag ObstacleDestroyer looks for, so a block
        // entering that trigger is removed before it moves.
        rigid.transform.GetChild(0).tag = "ObsDestroyer";
        yield return new WaitForSeconds(delay);
        // startPos is read after the next physics step, so the path is anchored to the body's
        // position at that moment.
        yield return new WaitForFixedUpdate();
        startPos = rigid.position;
        this.gameObject.SetLayer("Obstacle");

        rigid.angularVelocity = rot;
        // A nonzero bmrg hands motion to Update; zero sets one velocity, which the stored drag
        // then slows.
        if (Mathf.Abs(bmrg) > Mathf.Epsilon)
        {
            startingTime = Time.time;
            hasContinuousMotion = true;
        }
        else
            rigid.velocity = spdVec;
    }

    /// <summary>
    /// Started by name because OnCollisionEnter stops it by name, and Unity stops a string-started
    /// coroutine only that way.
    /// </summary>
    public void TriggerMotion()
    {
        StartCoroutine("ApplyMotion");
    }

    /// <summary>
    /// The first real hit ends scripted motion for good: the coroutine stops and drag rises to 0.8;
    /// Update still counts the coin.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // Only blocks still under scripted motion react; floor contacts and blocks tagged Creator
        // keep moving.
        if (!isMovingObject)
            return;

        if (collision.gameObject.CompareTag("Floor"))
            return;

        if (gameObject.CompareTag("Creator"))
            return;

        if (collision.gameObject == null)
        {
            return;
        }

        StopCoroutine("ApplyMotion");
        hasContinuousMotion = false;
        isMovingObject = false;
        GetComponent<Collider>().material = GameManager.instance.levelGenerator.physMats[1];
        rigid.drag = 0.8f;
        rigid.angularDrag = 0.8f;
    }

    /// <summary>
    /// Scale multiplies the current local scale per axis, and mass grows with the square root of
    /// the volume factor: scale (2,2,2) gives 8 times the volume and about 2.83 times the mass. The
    /// Enemy tag is what ends the game on player contact.
    /// </summary>
    public void setType(Vector3 scale, bool isFriend, Material mat)
    {
        GetComponent<MeshRenderer>().material = mat;
        var original = GetComponent<Transform>().localScale;
        this.transform.localScale = new Vector3(original.x * scale.x, original.y * scale.y, original.z * scale.z);
        rigid.mass *= Mathf.Sqrt(scale.x * scale.y * scale.z);
        this.gameObject.tag = isFriend ? "Friend" : "Enemy";
    }

    public void setColor(bool isFriend, Material mat)
    {
        GetComponent<MeshRenderer>().material = mat;
        this.gameObject.tag = isFriend ? "Friend" : "Enemy";
    }

    public void setScale(Vector3 size)
    {
        var original = transform.localScale;
        this.transform.localScale = new Vector3(size.x * original.x, size.y * original.y, size.z * original.z);
        rigid.mass *= Mathf.Sqrt(size.x * size.y * size.z);
    }

    public void setRotation(float rotation)
    {
        this.transform.Rotate(0, 0, rotation);
    }

    /// <summary>
    /// Assigns custom editor obstacle on the Starting Region as moving object.
    /// Also adjusts its layer, since the need for offset arised.
    /// </summary>
    public void setAsMovingObject(int offset)
    {
        isMovingObject = true;
        // Only i - offset from 1 to 7 gets the Obstacle layer; for example, i 5 with offset 2
        // gives 3.
        if (i - offset > 0 && i - offset < 8)
            gameObject.SetLayer("Obstacle");
        else
            gameObject.SetLayer("Outsiders");
        rigid.transform.GetChild(0).tag = "Trig";
    }

    /// <summary>
    /// 3D form of the planar vector: the XY part shrinks by cos(directionZ), and the z part is
    /// speed·sin(directionZ) along back without the 0.083 scale. With directionZ 0 it matches
    /// SetMotionElements.
    /// </summary>
    public void setSpeedVector(int speed, int directionXY, int directionZ)
    {
        spdVec = (speed * Mathf.Cos(Mathf.Deg2Rad * directionXY) * Vector3.right * 0.083f * Mathf.Cos(Mathf.Deg2Rad * directionZ) + 
                  speed * Mathf.Sin(Mathf.Deg2Rad * directionXY) * Vector3.up * 0.083f * Mathf.Cos(Mathf.Deg2Rad * directionZ) +
                  speed * Mathf.Sin(Mathf.Deg2Rad * directionZ) * Vector3.back);
    }

    /// <summary>
    /// Must follow setSpeedVector, since symmetricVec is built from the current spdVec; here it
    /// keeps spdVec's z.
    /// </summary>
    public void setBoomerangOrFriction(int boomerang, int frictionOrPattern)
    {
        if(boomerang == 0)
        {
            rigid.angularDrag = frictionOrPattern / 10f;
            rigid.drag = frictionOrPattern / 10f;
            // Zero friction, like any boomerang setting, also swaps in the level generator's first
            // physics material.
            if (frictionOrPattern == 0)
                GetComponent<Collider>().material = GameManager.instance.levelGenerator.physMats[0];
        }
        else
        {
            pattern = frictionOrPattern;
            symmetricVec = new Vector3(spdVec.y, -spdVec.x, spdVec.z);
            rigid.angularDrag = 0;
            rigid.drag = 0;
            GetComponent<Collider>().material = GameManager.instance.levelGenerator.physMats[0];
        }
        bmrg = boomerang / 10f;
    }

    public void setAngularVelocity(Vector3 angularVelocity)
    {
        // Stored for ApplyMotion, which applies it once the delay ends.
        rot = angularVelocity / 6f;
    }

    public void setDelay(float entryTime)
    {
        delay = entryTime / 10f;
    }

    public void setDisplacement(Vector3 displacement)
    {
        var pos = rigid.position;
        pos.x += displacement.x;
        pos.y += displacement.y;
        // z is negated, matching the back direction used for z speed in setSpeedVector.
        pos.z += -displacement.z;
        rigid.position = pos;
    }
}
