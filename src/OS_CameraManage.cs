/*
 * Moves the game camera and manages its background. LateUpdate lets the camera drop with the ball
 * but never rise. Rapid-drop events switch the speed effects and start a short shake, and
 * background textures are loaded by id and cached. Child objects and the ball are looked up lazily
 * on first access. Awake records the starting pose that onHall and the shake return to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OS_CameraManage : MonoBehaviour {

    private Transform _target;

    Transform target
    {
        get
        {
            if (_target == null)
            {
                // Found by scene path on first use and cached, so the ball must exist when the
                // camera first follows.
                _target = GameObject.Find("GameWorld/All/Ball").transform;
            }
            return _target;
        }
    }

    private ParticleSystem _bgParticle;
    private GameObject _accelerationParticle;
    private MeshRenderer _bgMeshRenderer;
    private Dictionary<int, Texture> _bgTextureDic;


    ParticleSystem bgParticle
    {
        get
        {
            if (_bgParticle == null)
            {
                _bgParticle = transform.Find("BgParticle/SpaceSparks").GetComponent<ParticleSystem>();
            }
            return _bgParticle;
        }
    }
    GameObject accelerationParticle
    {
        get
        {
            if (_accelerationParticle==null)
            {
                _accelerationParticle = transform.Find("AccelerationParticle").gameObject;
            }
            return _accelerationParticle;
        }
    }

    MeshRenderer bgMeshRenderer
    {
        get
        {
            if (_bgMeshRenderer == null)
            {
                _bgMeshRenderer = transform.Find("Bg").GetComponent<MeshRenderer>();
            }
            return _bgMeshRenderer;
        }
    }

    private Dictionary<int, Texture> bgTextureDic
    {
        get
        {
            if (_bgTextureDic == null)
            {
                _bgTextureDic = new Dictionary<int, Texture>();
            }
            return _bgTextureDic;
        }
    }


    ParticleSystem.MainModule bgmainModule;
    Vector3 initVec;
    Vector3 initPos;

    void Awake()
    {

        initPos = transform.position;
        initVec = transform.localEulerAngles;

        // The main module handle writes straight through to the particle system, so later speed
        // changes apply to it.
        bgmainModule = bgParticle.main;

        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayRapidDrop, onPlayRapidDrop);
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.ChangeBackground, (obj) => setBgTexture((int)obj));

        if (BaseManage<FullScreenAdaptation>.Manage.isFullScreen)
        {
            // Full-screen layouts keep the camera 1 unit above the ball instead of 0.5.
            OffsetY = 1;
        }
    }

    public void onHall()
    {
        transform.position = initPos;
        // The saved level is clamped between 1 and the table count minus 1 before its background
        // is read.
        int level = Mathf.Clamp(OS_User.Mange._arenaLevel, 1, DataManage.Manage.getTable<ArenaLayoutData>().table.Count-1);
        var data = DataManage.Manage.getTable<ArenaLayoutData>().getData(level);
        setBgTexture(data.background);

    }

    private void onPlayRapidDrop(object obj)
    {
        if ((bool)obj)
        {
            accelerationParticle.SetActive(true);
            // While dropping fast, the background sparks run 20 times faster than the calm speed
            // of 0.5.
            bgmainModule.simulationSpeed = 10;

            StartCoroutine(shake(0.1f));
        }
        else
        {
            accelerationParticle.SetActive(false);
            bgmainModule.simulationSpeed = 0.5f;
        }
    }


    IEnumerator shake(float _shakeTime)
    {
        while (_shakeTime > 0)
        {
            // Each frame tilts x and y by a random angle within ±0.6 degrees of the rest pose,
            // with z at 0.
            var x = initVec.x + (-1f + 2 * Random.value) * 0.6f;
            var y = initVec.y + (-1f + 2 * Random.value) * 0.6f;
            transform.localEulerAngles = new Vector3(x, y, 0);

            yield return new WaitForEndOfFrame();
            // The shake time shrinks by scaled delta time, then the rotation is restored to the
            // rest pose.
            _shakeTime -= Time.deltaTime * Time.timeScale;
        }
        transform.localEulerAngles = initVec;
    }

    float OffsetY = 0.5f;

    bool isFollow = true;



    void LateUpdate()
    {

        if (isFollow)
        {
            // Follows only downward: with the camera at y 10 and the ball at 9, the gap of 1
            // exceeds 0.5, so the camera moves to 9.5. A rising ball never pulls it up.
            if (transform.position.y - target.position.y > OffsetY)
            {
                transform.position = new Vector3(transform.position.x, target.position.y + OffsetY, transform.position.z);
            }
        }
    }

    #region Stretch(拉伸)

    public void doStretch()
    {
        StartCoroutine(stretch());
    }

    /// <summary>
    /// 背景变形
    /// </summary>
    private IEnumerator stretch()
    {
        float dur = 0;
        float time = 1;
        Vector3 startPos = transform.position;
        // Slides x to 5 over one second, holds for half a second, then slides x to 3.6 over half a
        // second. y and z are reread each frame so downward following still works.
        Vector3 endPos = new Vector3(5f, transform.position.y, transform.position.z);
        Vector3 pos = Vector3.zero;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            // dur can pass time on the last step, but Lerp clamps t to 1, so the slide ends
            // exactly at its target.
            pos = Vector3.Lerp(startPos, endPos, dur / time);
            transform.position = new Vector3(pos.x, transform.position.y, transform.position.z);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);

        dur = 0;
        time = 0.5f;
        startPos = transform.position;
        endPos = new Vector3(3.6f, transform.position.y, transform.position.z);
        while (dur <= time)
        {
            dur += Time.deltaTime;
            pos = Vector3.Lerp(startPos, endPos, dur / time);
            transform.position = new Vector3(pos.x, transform.position.y, transform.position.z);
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion

    #region Background
    public void setBgTexture(int textureId)
    {
        // Each texture id is loaded once and cached; a missing resource is cached as null and set
        // as the texture.
        if (!bgTextureDic.ContainsKey(textureId))
        {
            bgTextureDic.Add(textureId, Resources.Load<Texture>(string.Format("BgTexture/OS_texture_{0:D}", textureId)));
        }

        bgMeshRenderer.material.SetTexture("_MainTex", bgTextureDic[textureId]);
    }
    #endregion
}
