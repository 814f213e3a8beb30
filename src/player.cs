/*
 * Player character component holding health, invincibility, and the flags that enable control and
 * collision. Damage comes in through Hurt or HurtWithOutArmor. Both are blocked in god mode and
 * while checkPlayerTime is within the 2-second window; Update advances that timer and each landed
 * hit resets it to zero. When Hp drops to zero, the setter plays death effects and PlayerDie
 * reports a heart loss; when a listener exists, it also refills Hp. Trigger and collision
 * callbacks route holes, stars, bullets, enemies and doors by object name or tag.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class player : MonoBehaviour {
    public delegate void HeartChangeNotify(int HeartNum);

    public delegate void StarChangeNotify(int starNum);

    public PlayerControl playerControl;

    /// <summary>
    /// Both start at 1, so a single hit capped at 1 empties health.
    /// </summary>
    [SerializeField] private float hp = 1;
    [SerializeField] private float maxHp = 1;

    public event HeartChangeNotify OnHeartChangeNotify;
    public event StarChangeNotify OnStarChangeNotify;

    public Animator ani;

    private Vector3 targetPos;

    private Vector3 reStartPos;

    public Vector3 ReStartPos {
        get => reStartPos;
        set => reStartPos = value;
    }

    public float Hp {
        get => hp;
        set {
            hp = value;
            // Runs on every assignment, so the refill made in PlayerDie also flashes red.
            SetPlayerHurtColor();
            if (Hp <= 0) {
                IsPlayerCollisionEnable = false;
                IsPlayerControlEnable = false;
                ani.SetTrigger("PlayerDieByHole");
                // PlayerDie can assign Hp = MaxHp, which re-enters this setter. MaxHp must stay
                // above zero, or that re-entry would start the death sequence again.
                PlayerDie();
                GameCamera.Instance.ShakeCamera(0.3f);
                EffectManage.Instance.createEffect(Effect.EffectTypeEnum.KnifeTraceWithBleed, transform.position, transform);
                SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Hurt);
                //获取一个30%几率创建一个血液短时间拖尾
                if (UnityEngine.Random.Range(0f, 3f) > 2) {
                    var tempTrailManage = gameObject.GetComponent<TrailManage>();
                    if (tempTrailManage == null) {
                        gameObject.AddComponent<TrailManage>();
                        gameObject.GetComponent<TrailManage>().CreateTrail("bloodTrail", gameObject, 15, 0.5f);
                    }
                }
            }
        }
    }

    public float MaxHp {
        get => maxHp;
        set => maxHp = value;
    }

    [SerializeField] private bool isGod = false;

    public bool IsGod {
        get => isGod;
        set {
            isGod = value;
            if (IsGod) {
                //设置无敌时的透明度
                SetPlayerColorA(0.5f);
            }
            else {
                SetPlayerColorA(1f);
            }
        }
    }

    private bool isDoMove = true;

    private Tweener tweenerColor;

    private bool isPlayerControlEnable = true;

    public bool IsPlayerControlEnable {
        get => isPlayerControlEnable;
        set => isPlayerControlEnable = value;
    }

    private bool isPlayerCollisionEnable = true;

    public bool IsPlayerCollisionEnable {
        get => isPlayerCollisionEnable;
        set => isPlayerCollisionEnable = value;
    }

    [SerializeField] private bool isDeath = false;

    public bool IsDeath {
        get => isDeath;
        set => isDeath = value;
    }

    /// <summary>
    /// Length in seconds of the immunity window that follows each landed hit.
    /// </summary>
    private float playerInvincibleTime = 2; //player的受伤无敌时间

    // Start is called before the first frame update
    private void Start() {
        // The subscription is decided once at Start; enabling control later does not subscribe.
        if (IsPlayerControlEnable) playerControl.OnEndDragNotify += OnControlEndDrag;

        // uiScoreShow must be assigned before Start runs, because its no-heart event ends the game
        // through OnNoHeart.
        uiScoreShow.OnNoHeartNotify += OnNoHeart;
        ReStartPos = transform.position;
        // Starting at the window length instead of zero means the spawn has no full 2-second
        // immunity. The checks use <=, so hits land as soon as any frame time has been added.
        checkPlayerTime = playerInvincibleTime;
    }

    public float MoveSpeed = 1;

    public float StayTime;

    private bool isStaying;

    private bool isSpelling;

    private float checkPlayerTime = 0; //检查player无敌时间

    // Update is called once per frame
    private void Update() {
        // The timer advances before movement and damage checks, and the alpha is set last from the
        // updated timer.
        checkPlayerTime += Time.deltaTime;
        Move();
        touchMove();
        MoveToTargetPos();
        CheckPlayerInvincible();
    }

    private void touchMove() {
        // A 0.2 dead zone filters stick noise. The input is then normalised, so speed does not
        // depend on deflection: an output of (0.3, 0.4) has magnitude 0.5 and moves along (0.6,
        // 0.8) at MoveSpeed units per second.
        if (IsPlayerControlEnable && playerControl.output.magnitude > 0.2) {
            var inputDir = playerControl.output;
            var moveX = inputDir.x * MoveSpeed / Mathf.Sqrt(inputDir.x * inputDir.x + inputDir.y * inputDir.y);
            var moveY = inputDir.y * MoveSpeed / Mathf.Sqrt(inputDir.x * inputDir.x + inputDir.y * inputDir.y);
            transform.Translate(new Vector2(moveX, moveY) * Time.deltaTime);
        }
    }

    private void SetPlayerCanMove() {
        Debug.Log("回调");
        isDoMove = true;
    }

    private void OnControlEndDrag() {
    }

    //测试的,
    private void Move() {
        // Keyboard movement ignores IsPlayerControlEnable. Keys add per axis without normalising,
        // so W+D moves about 1.41 × MoveSpeed diagonally.
        if (Input.GetKey(KeyCode.W)) {
            transform.position += new Vector3(0, MoveSpeed, 0) * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.S)) {
            transform.position -= new Vector3(0, MoveSpeed, 0) * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.A)) {
            transform.position -= new Vector3(MoveSpeed, 0, 0) * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.D)) {
            transform.position += new Vector3(MoveSpeed, 0, 0) * Time.deltaTime;
        }
    }

    private void MoveToTargetPos() {
    }

    /// <summary>
    /// Runs every frame and sets alpha from the timer and god mode, so any other alpha choice lasts
    /// at most until the next Update.
    /// </summary>
    private void CheckPlayerInvincible() {
        if (checkPlayerTime > playerInvincibleTime && !IsGod) {
            SetPlayerColorA(1);
        }
        else {
            SetPlayerColorA(0.5f);
        }
    }

    public void DieByHole(Vector3 targetPos) {
        // Ignored in god mode or inside the window. Otherwise it tweens to the hole's centre over
        // 1 second and restarts the window. Control and collision stay off until OnReSetPlayerPos
        // turns them back on.
        if (IsGod || checkPlayerTime <= playerInvincibleTime) return;
        transform.DOMove(targetPos, 1);
        checkPlayerTime = 0;
        IsPlayerCollisionEnable = false;
        IsPlayerControlEnable = false;
        ani.SetTrigger("PlayerDieByHole");
        PlayerDie();
    }

    public void Hurt(float HarmValue) {
        if (IsGod) return;
        if (checkPlayerTime <= playerInvincibleTime) return;
        // A result of 0 means the armor absorbed everything. The player gets a light shake and the
        // armor sound, and HurtWithOutArmor then does nothing for 0.
        var newHarmValue = WeaponManage.Instance.ComputeHarmValue(HarmValue);
        if (newHarmValue == 0) {
            GameCamera.Instance.ShakeCamera(0.05f);
            SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.HitArmor);
        }

        HurtWithOutArmor(newHarmValue);
    }

    public void HurtWithOutArmor(float newHarmValue) {
        if (IsGod) return;

        // Damage is capped at one point. A hit of 3 becomes Hp -= 1, and a hit of 0.4 takes Hp
        // from 1 to 0.6 with shake, effect and sound. The full-point path adds no effects of its
        // own; when it empties Hp, the setter supplies them.
        if (newHarmValue >= 1) {
            newHarmValue = 1;
        }

        // Repeats the window check for callers that skip Hurt and its armor step.
        if (checkPlayerTime <= playerInvincibleTime) return;
        if (newHarmValue >= 1) {
            checkPlayerTime = 0;
            Hp--;
        }
        else if (newHarmValue > 0) {
            checkPlayerTime = 0;
            Hp -= newHarmValue;
            GameCamera.Instance.ShakeCamera(0.1f);
            EffectManage.Instance.createEffect(Effect.EffectTypeEnum.KnifeTraceWithBleed, transform.position, transform);
            SoundManage.Instance.PlayOnceSound(SoundManage.SoundTypeEnum.Hurt);
        }
    }

    private void SetPlayerHurtColor() {
        // Starts a new flash only when none is playing. Two yoyo loops go to red and back, taking
        // 0.5 seconds in total.
        if (tweenerColor == null || !tweenerColor.IsPlaying()) {
            tweenerColor = GetComponent<SpriteRenderer>().DOColor(Color.red, 0.25f).SetLoops(2, LoopType.Yoyo);
        }
    }

    private void SetPlayerColorA(float aValue) {
        // The comparison avoids rewriting the colour every frame, since CheckPlayerInvincible
        // calls this each Update with the constants 1 or 0.5.
        if (GetComponent<SpriteRenderer>().color.a != aValue) {
            GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, aValue);
        }
    }

    private void PlayerDie() {
        GameStatistics.Instance.SomethingDie("Player", "Kill", string.Empty);
        // The refill happens only when a heart listener exists; without one, Hp stays at or below
        // zero.
        if (OnHeartChangeNotify != null) {
            OnHeartChangeNotify(-1);
            Hp = MaxHp;
        }
    }

    public void GetStar(int starNum) {
        if (OnStarChangeNotify != null) {
            OnStarChangeNotify(starNum);
        }
    }

    /// <summary>
    /// Negative values, such as the -1 from the "Die" reward, are forwarded unchanged.
    /// </summary>
    public void GetHearth(int hearthNum) {
        if (OnHeartChangeNotify != null) {
            OnHeartChangeNotify(hearthNum);
        }
    }

    private void OnReSetPlayerPos() {
        // Once OnNoHeart has set IsDeath, the player is no longer restored.
        if (!IsDeath) {
            transform.position = ReStartPos;
            ani.SetTrigger("PlayerIdle");
            IsPlayerControlEnable = true;
            IsPlayerCollisionEnable = true;
        }
    }

    private void OnNoHeart() {
        // Setting IsDeath here blocks later respawns before the failure settlement is shown.
        IsDeath = true;
        FinalSettlement.Instance.SetFinalSettlement(false);
    }

    public UIScoreShow uiScoreShow;
    /// <summary>
    /// Yielding each nested enumerator runs the two steps one frame apart. The second step
    /// therefore begins the frame after the move tween starts, not after it finishes.
    /// </summary>
    private IEnumerator TransferToCpDoor(Vector3 thisPos, Vector3 targetPos) {
        yield return TransferToCpDoor1(thisPos);
        yield return TransferToCpDoor2(targetPos);
    }

    private IEnumerator TransferToCpDoor1(Vector3 thisPos) {
        IsPlayerCollisionEnable = false;
        transform.DOMove(thisPos, 1);
        yield return null;
    }

    private IEnumerator TransferToCpDoor2(Vector3 targetPos) {
        IsPlayerCollisionEnable = false;
        // Keeps the current z so the sprite's depth does not change on teleport.
        transform.position = new Vector3(targetPos.x, targetPos.y, transform.position.z);
        yield return null;
    }


    private IEnumerator WaitIEnumer() {
        yield return new WaitForSeconds(1);
    }

    void OnTriggerEnter2D(Collider2D other) {
        Debug.Log("Trigger：" + other.gameObject.name + " by " + this.gameObject.name + " time: " + Time.time);

        // While collision is disabled (dying, or falling into a hole), every trigger is ignored.
        if (IsPlayerCollisionEnable) {
            // Matching uses a case-sensitive substring of the object name, so "blackhole" matches
            // but "Hole" does not.
            if (other.gameObject.name.Contains("hole")) {
                if (!IsGod) {
                    targetPos = other.gameObject.transform.position;
                    DieByHole(targetPos);
                }
            }
            else if (other.gameObject.name.Contains("star")) {
                var starManage = other.gameObject.GetComponent<StarManage>();
                if (starManage == null) return;
                // The star count is the numeric value of the star's type enum.
                GetStar((int) starManage.startype);
                GameManage.Instance.gameStatistics.SomethingGet(starManage.startype.ToString(), starManage.Type, "player-system", (int) starManage.startype);
            }
            //碰撞到炸弹
            else if (other.gameObject.tag == "Bullet") {
                // The player's own bullets are ignored. Other bullets' Harm goes through the armor
                // step in Hurt.
                if (other.gameObject.GetComponent<Bullet>().BulletType != Bullet.BulletTypeEnum.Player) {
                    Hurt(other.gameObject.GetComponent<Bullet>().Harm);
                }
            }
            else if (other.gameObject.tag == "Enemy") {
                Hurt(other.gameObject.GetComponent<SoldierBase>().Power);
            }
            else if (other.gameObject.name == "AdventureMode") {
                SceneManager.LoadScene(1);
            }
            else if (other.gameObject.name.Contains("CrossCompleteDoor")) {
                // CurrLevel is 1-based, hence the -1 index. The boss is created only if the level
                // has not created it yet.
                if (!LevelManage.Instance.LevelBossClasses[LevelManage.Instance.CurrLevel - 1].IsCreatedBoss) {
                    LevelManage.Instance.CreateLevelBoss();
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other) {
        // Leaving a door cancels the cast and clears the timer and flags, so re-entering starts a
        // fresh cast.
        if (other.gameObject.name.Contains("TransferDoor")) {
            StayTime = 0;
            isStaying = false;
            isSpelling = false;
            GameManage.Instance.spellBook.StopCasting();
        }

        if (other.gameObject.tag == "CompleteDoor") {
            StayTime = 0;
            isStaying = false;
            isSpelling = false;
            GameManage.Instance.spellBook.StopCasting();
        }
    }

    private void OnTriggerStay2D(Collider2D other) {
        if (IsPlayerCollisionEnable) {
            // Casts spell 0 while standing on the door. Once its cast time passes, it moves to the
            // paired door. isStaying blocks any further teleport until an exit callback clears it.
            if (other.gameObject.name.Contains("TransferDoor")) {
                //开始吟唱，经过场景时，退出吟唱，来到场景后，开始吟唱
                if (!isSpelling) {
                    isSpelling = true;
                    GameManage.Instance.spellBook.CastSpedd(0);
                }

                //获取时间
                StayTime += Time.deltaTime;
                if (StayTime > GameManage.Instance.spellBook.GetCastTime(0) && !isStaying) {
                    isStaying = true;
                    StayTime = 0;

                    //传送至目标位置
                    var TargetGameObject = TransferDoorManage.Instance.GetTransferDoorCP(other.gameObject);
                    // No move happens when the door has no pair or the pair is the same door.
                    if (TargetGameObject != null && TargetGameObject.transform != other.gameObject.transform) {

                        transform.position = new Vector3(TargetGameObject.transform.position.x, TargetGameObject.transform.position.y, transform.position.z);
                    }

                    GameManage.Instance.spellBook.StopCasting();
                }
            }

            if (other.gameObject.tag == "CompleteDoor") {
                // The door works only when the current level has no boss or its boss is dead.
                // Casting spell 2 to the end reports success through FinalSettlement.
                if (!LevelManage.Instance.LevelBossClasses[LevelManage.Instance.CurrLevel - 1].IsHaveBoss || LevelManage.Instance.LevelBossClasses[LevelManage.Instance.CurrLevel - 1].IsKilledBoss) {
                    //开始吟唱，经过场景时，退出吟唱，来到场景后，开始吟唱
                    if (!isSpelling) {
                        isSpelling = true;
                        GameManage.Instance.spellBook.CastSpedd(2);
                    }

                    //获取时间
                    StayTime += Time.deltaTime;
                    if (StayTime > GameManage.Instance.spellBook.GetCastTime(2) && !isStaying) {
                        isStaying = true;
                        StayTime = 0;
                        GameManage.Instance.spellBook.StopCasting();
                        print("任务完成！！！！");
                        FinalSettlement.Instance.SetFinalSettlement(true);
                    }
                }
            }

            // Checking holes during stay as well catches a player still standing on a hole when
            // immunity runs out; DieByHole's own gate drops repeated calls.
            if (other.gameObject.name.Contains("hole") && !IsGod) {
                var targetPos = other.gameObject.transform.position;
                DieByHole(targetPos);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (IsPlayerCollisionEnable) {
            if (collision.gameObject.tag == "Enemy") {
                // Contact damage applies on enter and on every stay frame. The immunity window
                // limits it to one landed hit per 2 seconds.
                Hurt(collision.gameObject.GetComponent<SoldierBase>().Power);
            }
        }
    }

    private void OnCollisionStay2D(Collision2D collision) {
        if (IsPlayerCollisionEnable) {
            if (collision.gameObject.tag == "Enemy") {
                Hurt(collision.gameObject.GetComponent<SoldierBase>().Power);
            }
        }
    }
}
