/*
 * Runs the player ball's state machine: each assignment to CurrentBallState immediately applies
 * that state's physics, effects, sounds and events, and the ball then behaves on its own until the
 * next change. init must run first, because it caches every component the other members use and
 * loads the current skin. Trigger callbacks drive the changes: landing on a terrace bounces the
 * ball, hitting an obstacle kills it, passing a gap raises the combo count and, in endless mode,
 * the energy. A full energy bar starts a timed invincible phase. FixedUpdate shapes the fall speed
 * from the same state and combo count, and broadcasts whether the ball is in a rapid drop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 自管理对象状态 切换状态之后 表现都由自身处理
/// </summary>
public class OS_BallManage : MonoBehaviour
{
    // 状态切换 真正执行状态改变函数
    public void onHall()
    {
        // Snaps the ball back to height 0, keeping x and z, and hands it back to physics so it can
        // fall again.
        rb.transform.position = new Vector3(rb.transform.position.x, 0, rb.transform.position.z);
        rb.isKinematic = false;
    }
    public void init()
    {
        // Every other member reads these cached references, so nothing else on the ball works
        // until this has run.
        rb = transform.GetComponent<Rigidbody>();
        anim = transform.GetComponent<Animation>();
        baofaParticle = transform.Find("baofa").GetComponent<ParticleSystem>();
        superParticle = transform.Find("hudun").gameObject;
        ballParent = transform.Find("balls");
        broken = transform.Find("broken").gameObject;

        // Skin changes arrive as events; setBallSkin then swaps the visible model.
        BaseManage<EventManage>.Manage.AddEventListener(EventKey.PlayChangeSkin, setBallSkin);
        this.setBallSkin(OS_User.Mange._useSkin);
    }

    private IEnumerator consumeEnergy()
    {
        // True tells listeners the invincible phase is starting; the Normalcy case in the state
        // setter later sends false.
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayStateChange, true);
        baofaParticle.gameObject.SetActive(true);
        // While the game runs at any time scale other than 1, the burst effect is stepped by hand
        // with unscaled time, so it keeps playing even while the game is stopped.
        while (Time.timeScale != 1)
        {
            // 爆发特效时间较长 整个游戏停止过程中爆发特效还能正常播放
            baofaParticle.Simulate(Time.unscaledDeltaTime, true, false);
            yield return new WaitForEndOfFrame();
        }
        baofaParticle.gameObject.SetActive(false);
        SoundManager.Manage.playEffectById(SoundClip.Skill);

        // Counts down consumeTime (2 s) and broadcasts the fraction left, so the bar drains from 1
        // toward 0; at 1 s left it reports 0.5.
        var timer = consumeTime;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayEnergyChange, timer / consumeTime);
            yield return new WaitForEndOfFrame();
        }
        // Resetting through the property also broadcasts 0; 0 is below energyMax, so invincibility
        // does not restart here.
        energy = 0;
        CurrentBallState = BallState.Normalcy;
    }

    // 判断状态 执行切换状态之前的即时反馈（当前状态设定的同时会立刻执行该状态的新设置）
    BallState CurrentBallState
    {
        get { return _currentBallState; }
        set
        {
            // The field is stored before the switch runs, because the IsRapidDrop setter, called
            // from Promoted and from the free-fall coroutine, reads the new state. Assigning the
            // same state again runs its side effects again.
            _currentBallState = value;
            switch (value)
            {
                case BallState.Normalcy:
                    rb.isKinematic = false;
                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayStateChange, false);
                    break;
                case BallState.InvincibleState:
                    // Energy is reset only when the coroutine ends, so the state stays
                    // InvincibleState for the whole burst and countdown.
                    StartCoroutine(consumeEnergy());
                    break;
                case BallState.Die:

                    rb.isKinematic = true;
                    broken.SetActive(true);
                    ballParent.gameObject.SetActive(false);

                    SoundManager.Manage.playEffectById(SoundClip.Die);

                    // Stops the game and swaps in the broken model; doDie is scheduled one second
                    // later through Unity's Invoke, by method name.
                    SingleClass<OS_GameManage>.Interface.doGameStop();
                    Invoke("doDie", 1f);

                    break;
                case BallState.Promoted:
                    // 使球悬空 直到下一关卡开始结束该状态
                    rb.velocity = Vector3.zero;
                    // The state is already Promoted here, so this also turns off the shield
                    // particle and the tail.
                    IsRapidDrop = false;
                    rb.isKinematic = true;
                    transform.position = new Vector3(transform.position.x, transform.position.y + 0.2f, transform.position.z);

                    BaseManage<EventManage>.Manage.InvokeEvent(EventKey.GameArenaBePromoted, null);
                    break;
                case BallState.FreeFall:
                    // Clears any charged energy, and broadcasts the empty energy value, before the
                    // fall starts.
                    energy = 0;

                    rb.isKinematic = false;

                    // StartCoroutine runs onFreeFall up to its first yield at once, so IsRapidDrop
                    // is set while the state is FreeFall: the event is sent, but the shield and
                    // tail are left as they are.
                    StartCoroutine(onFreeFall());
                    break;
            }
        }
    }

    /// <summary>
    /// Write-only flag. The shield particle and tail follow it only in Normalcy, InvincibleState
    /// and Promoted, but PlayRapidDrop is broadcast on every assignment. FixedUpdate assigns it
    /// every physics step, so listeners get the event repeatedly.
    /// </summary>
    bool IsRapidDrop
    {
        set
        {
            _isRapidDrop = value;
            if (CurrentBallState.Equals(BallState.Normalcy) || CurrentBallState.Equals(BallState.InvincibleState) || CurrentBallState.Equals(BallState.Promoted))
            {
                superParticle.SetActive(_isRapidDrop);
                ball.tailSetActive(_isRapidDrop);
            }
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayRapidDrop, _isRapidDrop);
        }
    }
    public void doFreeFall()
    {
        CurrentBallState = BallState.FreeFall;
    }

    /// <summary>
    /// Marks the fall as rapid, then signals PlayFreeFallEnd one second later, whatever the ball
    /// did in between.
    /// </summary>
    private IEnumerator onFreeFall()
    {
        IsRapidDrop = true;
        yield return new WaitForSeconds(1);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayFreeFallEnd, null);
    }

    private Rigidbody rb;
    private Animation anim;
    private ParticleSystem baofaParticle;
    private GameObject superParticle;
    private Transform ballParent;
    private GameObject broken;

    private OS_Ball ball;
    private Dictionary<int, OS_Ball> ballDic;

    /// <summary>
    /// Energy is counted in whole gap passes; the broadcast value is energy / 20, so 5 passes show
    /// 0.25.
    /// </summary>
    private float energyMax = 20f;
    private int _energy;
    private int energy
    {
        get { return _energy; }
        set
        {
            _energy = value;
            BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayEnergyChange, _energy / energyMax);
            // The 20th gap pass switches the ball to invincible.
            if (_energy >= energyMax)
            {
                CurrentBallState = BallState.InvincibleState;
            }
        }
    }

    /// <summary>
    /// Gaps passed since the last terrace bounce; 3 or more lets a Normalcy ball smash through the
    /// next terrace and forces a faster fall in FixedUpdate.
    /// </summary>
    private int consecutive = 0; // 连
    private BallState _currentBallState;
    private bool _isRapidDrop;
    /// <summary>
    /// True from a bounce until the ball leaves the terrace it bounced on; while it is set, trigger
    /// entries are ignored.
    /// </summary>
    private bool isJumpIng = false;
    /// <summary>
    /// Length of the invincible countdown in seconds.
    /// </summary>
    private float consumeTime = 2;
    private OS_Terrace colliderTerrace;
    private OS_Building currentBuilding;



    /// <summary>
    /// Clears the combo and jump tracking. Setting Normalcy turns physics back on and broadcasts a
    /// false state change, even if the ball was already in Normalcy.
    /// </summary>
    public void reset()
    {
        consecutive = 0;
        isJumpIng = false;
        colliderTerrace = null;
        CurrentBallState = BallState.Normalcy; // Event: State Change
    }
    private void OnTriggerEnter(Collider collider)
    {
        // Any trigger ends a free fall; the same collider is then handled below as a Normalcy hit.
        if (CurrentBallState.Equals(BallState.FreeFall))
        {
            CurrentBallState = BallState.Normalcy;
        }

        if (CurrentBallState.Equals(BallState.Normalcy) || BallState.InvincibleState.Equals(CurrentBallState))
        {
            if (isJumpIng) // 必须是空中
            {
                return;
            }

            // Resolved once and kept in a field, so doDie later reports the building of the last
            // thing touched.
            currentBuilding = collider.GetComponentInParent<OS_Building>();
            if (collider.CompareTag("Terrace"))
            {
                if (currentBuilding == null)
                {
                    return;
                }

                if (currentBuilding.EndLevel)
                {
                    // A terrace of the building flagged EndLevel ends the level, even for an
                    // invincible ball.
                    CurrentBallState = BallState.Promoted;
                }
                else
                {
                    if (CurrentBallState.Equals(BallState.Normalcy))
                    {
                        var terrace = collider.transform.GetComponentInParent<OS_Terrace>();
                        // Combo smash: the terrace is bounced on even if it is an obstacle.
                        // onColliderTerrace sets consecutive back to 0 before the next call, so
                        // the checkpoint receives 0.
                        if (consecutive >= 3)
                        { // 只需要 连，不需要判断 是否中心柱
                            SoundManager.Manage.playEffectById(SoundClip.Thump);
                            onColliderTerrace(terrace);
                            currentBuilding.onThroughCheckPoint(consecutive, true); // 连
                        }
                        else
                        {
                            // Without a combo, landing on an obstacle terrace kills the ball; any
                            // other terrace is a normal bounce.
                            if (terrace.terraceType.Equals(TerraceType.Obstacle))
                            {
                                Debug.Log("角色死亡");
                                CurrentBallState = BallState.Die;
                            }
                            else
                            {
                                if (currentBuilding != null)
                                {
                                    onColliderTerrace(terrace);
                                }
                            }
                        }
                    }
                    else
                    {
                        // An invincible ball neither bounces nor dies: it passes through terraces
                        // and each one counts toward the combo.
                        SoundManager.Manage.playEffectById(SoundClip.Thump);
                        consecutive++;
                        currentBuilding.onThroughCheckPoint(consecutive, true); // 连
                    }
                }
            }
            else if (collider.CompareTag("PassCollider"))
            {
                // The sound depends on the state, but the combo count rises in every allowed
                // state.
                if (CurrentBallState.Equals(BallState.Normalcy))
                {
                    SoundManager.Manage.playEffectById(SoundClip.BreakUp);
                }
                else
                {
                    SoundManager.Manage.playEffectById(SoundClip.Thump);
                }
                consecutive++;
                currentBuilding.onThroughCheckPoint(consecutive, false); // 连
                if (OS_ArenaManage.Manage.CurrentArenaType.Equals(ArenaType.EndlessMode))
                { // 无限模式 经过夹缝算能量加
                    // Only a Normalcy ball in endless mode charges energy, one point per gap.
                    if (CurrentBallState.Equals(BallState.Normalcy))
                    { // 非无敌状态
                        energy += 1;
                    }
                }
            }

        }
    }
    /// <summary>
    /// Handles a bounce: it arms isJumpIng and remembers this terrace so OnTriggerExit can clear
    /// the flag, launches the ball upward at 4.5 and resets the combo.
    /// </summary>
    private void onColliderTerrace(OS_Terrace terrace)
    {
        isJumpIng = true;
        colliderTerrace = terrace;
        showImpactEffect(this.transform.position);
        rb.velocity = this.transform.up * 4.5f; // 球体上弹动画表现
        anim.Play();
        consecutive = 0;

        SoundManager.Manage.playEffectById(SoundClip.Hit);
    }
    private void OnTriggerExit(Collider collider)
    {
        if (CurrentBallState.Equals(BallState.Normalcy)||CurrentBallState.Equals(BallState.InvincibleState))
        {
            if (collider.CompareTag("Terrace"))
            {
                var terrace = collider.GetComponentInParent<OS_Terrace>();
                // Leaving any other terrace keeps the ball airborne, so overlapping colliders do
                // not end the bounce early.
                if (terrace.Equals(colliderTerrace))
                {
                    isJumpIng = false; // 离开地形后自主滑落
                }
            }
        }
    }
    private void doDie()
    {
        // Passes the building the ball last touched to the death listeners, then restores the
        // intact model for the next run.
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayDie, currentBuilding);
        broken.SetActive(false);
        ballParent.gameObject.SetActive(true);
    }
    // 触碰地形时反馈冲击效果
    void showImpactEffect(Vector3 vec)
    {
        ball.playBottomAnim();
        // Takes effect 1 from the shared pool and turns it off before moving it, so it is enabled
        // again only at the new spot, 0.4 units below the ball.
        var effectObject = BaseManage<OS_ImpactEffectManage>.Manage.getImpactEffect(1);
        effectObject.SetActive(false);

        vec.y -= 0.4f;
        effectObject.transform.position = vec;
        effectObject.SetActive(true);
    }

    /// <summary>
    /// 更新物理碰撞
    /// </summary>
    void FixedUpdate()
    {
        // Only x and z of the velocity are kept as physics left them; y follows these rules.
        // Invincible falls at a fixed 8. A combo of 3 or more falls at a fixed 6. Otherwise the
        // fall speed is capped at 5, so -7 becomes -5 while the upward bounce of 4.5 is kept.
        if (CurrentBallState.Equals(BallState.Normalcy)||CurrentBallState.Equals(BallState.InvincibleState))
        {
            var velocity = rb.velocity;
            if (CurrentBallState.Equals(BallState.InvincibleState))
            {
                velocity.y = -8;
            }
            else
            {
                if (consecutive >= 3)
                {
                    velocity.y = -6;
                }
                else
                {
                    velocity.y = Mathf.Max(-5, velocity.y);
                }
            }
            rb.velocity = velocity;

            // Only the fixed fall speeds reach -6 or faster, so rapid drop shows exactly while
            // invincible or on a combo.
            IsRapidDrop = velocity.y <= -6;
        }
    }


    private void setBallSkin(object obj)
    {

        // The event payload must be a boxed int skin id, or the cast throws.
        var id = (int)obj;
        // Setting Skin.
        if (ballDic == null)
        {
            ballDic = new Dictionary<int, OS_Ball>();
        }
        // Every loaded skin is hidden, then only the chosen one is shown again.
        foreach (var item in ballDic)
        {
            item.Value.gameObject.SetActive(false);
        }
        if (!ballDic.ContainsKey(id))
        {
            // Each skin prefab is loaded and instantiated only the first time its id is used;
            // {0:D} writes the id in decimal, so id 3 loads OS_Ball_3.
            GameObject originObject = Resources.Load<GameObject>(string.Format("Ball/Modle/OS_Ball_{0:D}", id));
            originObject = GameObject.Instantiate(originObject);

            // false keeps the prefab's local transform, so the model sits at its authored offset
            // under ballParent.
            originObject.transform.SetParent(ballParent, false);
            ballDic.Add(id, originObject.GetComponent<OS_Ball>());
        }

        ball = ballDic[id];
        // A new or reused model starts with its tail off; IsRapidDrop turns it on when needed.
        ball.tailSetActive(false);
        ball.gameObject.SetActive(true);
    }
}
