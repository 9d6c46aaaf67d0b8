/*
 * Controls a single terrace piece in a tower layer. In its idle state it can swing back and forth
 * around the Y axis between rotationY minus and plus offsetAngle. Once destroyTerrace is called
 * with a callback, FixedUpdate switches to a one-second fall. During the fall it moves the piece
 * along a tilted forward direction under growing downward speed, then returns the piece to the
 * pool and runs the callback. OS_TerraceData converts one table row into the values that init
 * reads.
 */
using UnityEngine;

public class OS_Terrace : MonoBehaviour
{
    MeshRenderer _meshRenderer;
    MeshRenderer meshRenderer
    {
        get
        {
            if (_meshRenderer == null)
            {
                _meshRenderer = transform.Find("model").GetComponent<MeshRenderer>();
            }
            return _meshRenderer;
        }
    }

    MeshCollider _meshCollider;
    MeshCollider meshCollider
    {
        get
        {
            if (_meshCollider == null)
            {
                _meshCollider = transform.Find("meshCollider").GetComponent<MeshCollider>();
            }
            return _meshCollider;
        }
    }

    TerraceType _terraceType;
    public TerraceType terraceType
    {
        get
        {
            return _terraceType;
        }

    }

    int _tempId;
    public int tempId
    {
        get
        {
            return _tempId;
        }

    }

    public void init(TerraceType _terraceType, TerraceMaterialType materialType, OS_TerraceData data)
    {
        _tempId = data.tempId;
        this._terraceType = _terraceType;

        meshRenderer.sharedMaterial = BaseManage<OS_TerraceMaterialManage>.Manage.getMaterial(materialType);

        // Obstacles are scaled slightly larger than safe pieces.
        if (terraceType.Equals(TerraceType.Security))
        {
            transform.localScale = new Vector3(1.0f, .5f, 1.0f);
        }
        else
        {
            transform.localScale = new Vector3(1.06f, .55f, 1.05f);
        }

        currentlocalAngle = data.rotationY;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = new Vector3(0, currentlocalAngle, 0);
        rotateSpeed = data.speed;

        // A speed of zero keeps the piece fixed; the swing limits are only updated when it
        // rotates.
        isCanRotate = data.speed > 0;
        if (data.speed > 0)
        {
            maxOffsetAngle = data.rotationY + data.offsetAngle;
            minOffsetAngle = data.rotationY - data.offsetAngle;
        }
        // The collider is made solid again because a piece taken back from the pool may still be a
        // trigger from its last fall.
        meshCollider.isTrigger = false;
    }

    public void destroyTerrace()
    {
        BaseManage<OS_TerraceManage>.Manage.doBarrierDie(this);
    }

    public void destroyTerrace(System.Action actionCallBack, bool isChangeColor)
    {
        if (isChangeColor)
        {
            meshRenderer.sharedMaterial = BaseManage<OS_TerraceMaterialManage>.Manage.getMaterial(TerraceMaterialType.Smashed);
        }

        // SetParent keeps the world position here, so the piece falls from where it stood while
        // leaving its layer.
        transform.SetParent(OS_ArenaManage.Manage.terraceCemetery);
        // As a trigger, the falling piece no longer blocks the ball physically.
        meshCollider.isTrigger = true;
        dropDownCallBack = actionCallBack;
        moveSpeed = Quaternion.Euler(new Vector3(angle, 0, 0)) * transform.forward * power;
        transform.eulerAngles = new Vector3(angle, transform.eulerAngles.y, transform.eulerAngles.z);
        // Integer Random.Range gives a final tilt between −45 and −89 degrees.
        endAngle = -UnityEngine.Random.Range(45, 90);
        dTime = 0;
        // A non-zero dropDownTime is what switches FixedUpdate from rotating to falling.
        dropDownTime = Time.realtimeSinceStartup + 1;
    }

    float power = 2f, gravity = -5;
    Vector3 gritySpeed = Vector3.zero;
    void FixedUpdate()
    {
        if (dropDownTime > 0)
        {
            // Downward speed grows linearly with elapsed time: after 0.5 s it is −2.5, added to
            // the initial launch velocity.
            gritySpeed.y = gravity * (dTime += Time.fixedDeltaTime);
            transform.position += (moveSpeed + gritySpeed) * Time.fixedDeltaTime;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(endAngle, transform.localEulerAngles.y, 0), Time.deltaTime * 1f);

            if (dropDownTime < Time.realtimeSinceStartup)
            {
                // Zeroed before the pool call so the piece stops falling even if it is reused
                // right away.
                dropDownTime = 0;
                destroyTerrace();

                if (dropDownCallBack != null)
                {
                    dropDownCallBack();
                }
            }
        }
        else
        {
            if (isCanRotate)
            {
                // The direction flips only after the angle passes a limit, so the swing slightly
                // overshoots each bound. For example, rotationY 90, offset 30 and speed 2 swings
                // about 60–120 at 60 degrees per second.
                if (currentlocalAngle < minOffsetAngle)
                {
                    rotateDir = true;
                }
                if (currentlocalAngle > maxOffsetAngle)
                {
                    rotateDir = false;
                }

                if (rotateDir)
                {
                    currentlocalAngle += 30 * Time.fixedDeltaTime * rotateSpeed;
                }
                else
                {
                    currentlocalAngle -= 30 * Time.fixedDeltaTime * rotateSpeed;
                }

                transform.localEulerAngles = new Vector3(0, currentlocalAngle, 0);
            }
        }
    }

    int maxOffsetAngle, minOffsetAngle;
    float currentlocalAngle;
    bool isCanRotate;
    bool rotateDir;
    float rotateSpeed;

    float angle, endAngle;
    Vector3 moveSpeed;
    float dTime;
    float dropDownTime;
    System.Action dropDownCallBack;
}


public class OS_TerraceData
{
    public int tempId;
    /// <summary>
    /// 1为障碍，其余为安全
    /// </summary>
    public int type;
    public int rotationY;
    public int speed;
    public int offsetAngle;

    public OS_TerraceData(int[] dataArray)
    {
        // Row layout: template id (stored one lower), type, Y rotation, swing speed, swing
        // half-angle; the row needs at least five values.
        tempId = dataArray[0] - 1;
        type = dataArray[1];
        rotationY = dataArray[2];
        speed = dataArray[3];
        offsetAngle = dataArray[4];
    }
}
