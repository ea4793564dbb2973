/*
 * Runs the fishing minigame as a timed state machine over a scene prefab that is loaded once and
 * kept far off-screen. Init resets the run's counters and spawns fish shadows that swim back and
 * forth between the scene's left and right borders. Clicking a shadow while in prepare casts the
 * line, and animation callbacks then chain cast, bite and swallow. Update advances the timed
 * phases: swallow leads to FishUp, and showing leads to either an award and the next round or the
 * revive panel. Awards pile up in awardList until the player leaves through one of the button
 * callbacks.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

using DG.Tweening;


using Google.Protobuf.Collections;

public class Contral_Fishing : MonoBehaviour
{
    /// <summary>
    /// Written only through State, so stateStartTime always matches the moment this phase began.
    /// </summary>
    private FishState fishState;

    /// <summary>
    /// Time.time at the last State assignment; Update measures its 1.6 s, 1 s and 2 s delays from
    /// here.
    /// </summary>
    private float stateStartTime;

    private Probe_Helper_SceneFish _scene;
    private Probe_Helper_Role fishingCat;
    private Probe_Helper_Float fishingFloat;
    private Probe_Helper_Fish crabHelper;

    /// <summary>
    /// IDs of live shadows: MakeFish adds, PrepareNext removes the caught one, and Destroy(false)
    /// walks it to tear shadows down.
    /// </summary>
    private List<long> fishPool = new List<long>();

    /// <summary>
    /// Grows by one entry per successful catch and is only cleared by Init and Destroy(false), so
    /// rewards accumulate across rounds and revives.
    /// </summary>
    private List<Award> awardList = new List<Award>();

    /// <summary>
    /// Stored by SetResumeList and handed to the main panel in LeaveWithReward.
    /// </summary>
    private List<AwardMotionData> resumeList = null;

    private List<String> levelUpSpecialties = null;

    /// <summary>
    /// Position of the clicked shadow at cast time; FishBite puts the shadow back here after its
    /// pathing is removed.
    /// </summary>
    private Vector3 swollowPos;

    private GameObject outWaterEffect;

    /// <summary>
    /// -1 means no fish is targeted; OnFishShadowClick ignores clicks while it holds an ID.
    /// </summary>
    private long aimFishShadowId;

    /// <summary>
    /// The visible fish created on click, kept hidden until it leaves the water, and destroyed in
    /// PrepareNext or Destroy(false).
    /// </summary>
    private Probe_Helper_Fish fishHelper;

    /// <summary>
    /// Sum of BoomRateIncrement over clicked shadows. For example, with increments of 30 the fourth
    /// click reaches 120, which is at least 100, so that catch is forced to be a puffer. It is
    /// reset by Init, Revive and Destroy(false).
    /// </summary>
    private int boomRate;
    

    /// <summary>
    /// Chooses the outcome of the showing phase: revive panel when true, award otherwise.
    /// </summary>
    private bool fishBoom;

    /// <summary>
    /// Tween built by FishUp; LeaveWithAwards kills it when a catch is interrupted.
    /// </summary>
    private Sequence sequence;

    /// <summary>
    /// Number of Revive calls since the last Init.
    /// </summary>
    private int reviveCount;

    public Probe_Helper_SceneFish Scene {
        get { return _scene; }
    }

    public List<Award> AwardList {
        get { return awardList; }
    }

    public int BoomRate {
        get { return boomRate; }
    }

    public int ReviveCount {
        get { return reviveCount; }
    }

    public FishState State {
        get { return fishState; }
        // Assigning even the same state restarts the timer that Update reads.
        set {
            fishState = value;
            stateStartTime = Time.time;
        }
    }
    
    
    /// <summary>
    /// Starts a run: per-run counters reset, the scene is built only on the first call and reused
    /// afterwards, then shadows are spawned and the float is hidden until a cast.
    /// </summary>
    public void Init()
    {
        State = FishState.prepare;

        boomRate = 0;

        awardList.Clear();

        aimFishShadowId = -1;

        reviveCount = 0;

        //第一步初始化场景
        if (_scene == null)  {
            string prefabName = "Prefabs/Scenes/Scene_Fishing";
            GameObject prefab = (GameObject)Resources.Load(prefabName);
            GameObject clone = Instantiate(prefab, transform);
            Vector3 far = new Vector3(10000, 0, 7);
            //到时候这个场景绝对不能看到
            clone.transform.position = far;

            // The helper references are assigned only inside this branch, so later Init calls
            // reuse them from the first scene instance.
            _scene = clone.GetComponent<Probe_Helper_SceneFish>();

            fishingCat = _scene.FishingCat.GetComponent<Probe_Helper_Role>();
            fishingFloat = _scene.FishingFloat.GetComponent<Probe_Helper_Float>();
            crabHelper = _scene.Crab.GetComponent<Probe_Helper_Fish>();
        }
        _scene.gameObject.SetActive(true);

        
        //第二步，初始化鱼影子
        InitFishes();

        fishingCat.FishEdle();


        fishingFloat.gameObject.SetActive(false);
    }

    //扔鱼竿
    public void CastTheFly(GameObject theFishShadow)
    {
        // The remaining steps run only once the cat's cast animation calls back. Until then State
        // stays prepare, and repeat clicks are blocked by aimFishShadowId instead.
        fishingCat.CastTheFly(() => {

            State = FishState.waiting;

            // Captured before the float is attached, for FishBite to use.
            swollowPos = theFishShadow.transform.position;


            fishingFloat.SetPosToObj(theFishShadow);
            fishingFloat.gameObject.SetActive(true);

            fishingFloat.HitWaterFace();


            fishingCat.WaiteFish();

            AudioManager.Am.PlaySoundFishing("Sound/floatHit");


            // Bite starts straight after the float hits the water; waiting lasts only as long as
            // the bite animation.
            FishBite();
        });
    }

    //鱼咬钩, 这时候角色和浮漂一动不动
    private void FishBite()
    {

        // Places the real fish at the float, stops the shadow's path, and lets the shadow's Bite
        // animation call FishSwollow. If the shadow no longer exists, nothing follows and State
        // stays waiting.
        DataRt_FishShadow fishShadow = GameManager.M_Database.Lib_Fish.GetFishShadow(aimFishShadowId);

        fishHelper.transform.position = fishingFloat.transform.position;

        if (fishShadow != null)
        {
            GameManager.M_Move.RemoveWayFinding(fishShadow.Helper.gameObject);

            fishShadow.Helper.transform.position = swollowPos;

            fishShadow.Helper.Bite(() =>
            {
                AudioManager.Am.PlaySoundFishing("Sound/struggle");

                FishSwollow();

            });
        }
    }

    //鱼吞钩
    public void FishSwollow()
    {
        DataRt_FishShadow fishShadow = GameManager.M_Database.Lib_Fish.GetFishShadow(aimFishShadowId);

        if (fishShadow != null) {

            _scene.BindWaterEffect(fishShadow.Helper.StruggleEffectTrans);

            fishingCat.ReeledFish();
            fishingFloat.OnFishSwollow();

            fishShadow.Helper.Struggle();

            _scene.ShowWaterEffect(true);

            // Set last, so Update's 1.6 s swallow timer starts only after the struggle effects are
            // in place.
            State = FishState.fishSwollow;

        }


    }


    //鱼出水
    public void FishUp()
    {


        // Called from Update once fishSwollow has lasted over 1.6 s. Switching to fishUp at once
        // keeps Update from calling it again on the next frame.
        DataRt_FishShadow fishShadow = GameManager.M_Database.Lib_Fish.GetFishShadow(aimFishShadowId);

        if (fishShadow != null) {
            State = FishState.fishUp;
            float timeUp = 0.5f;
            fishingCat.ReeleFishOut();

            GameObject realFish = fishHelper.gameObject;

            Vector3 catPos = fishingCat.gameObject.transform.position;
            // The fish's target is 5.3 units above the cat.
            catPos.y += 5.3f;

            float phase1 = 0.5f;
            float phase2 = 0.5f;

            float futherX = catPos.x;
            float destY = catPos.y;

            // Timeline: wait 0.5 s. At 0.5 s the callback swaps the shadow and float for the real
            // fish, and the X move (appended after the interval), the InSine Y rise and the
            // rotation to zero all run from 0.5 s to 1.0 s.
            sequence = DOTween.Sequence();
            sequence.AppendInterval(timeUp);
            sequence.Append(realFish.transform.DOMoveX(futherX, phase1).SetEase(Ease.Linear));
            sequence.InsertCallback(timeUp, () => {
                //输出一个出水的特效
                _scene.PlayOutWaterEffect();
                fishingFloat.gameObject.SetActive(false);
                realFish.SetActive(true);
                fishShadow.SetHelperActive(false);
                _scene.ShowWaterEffect(false);

                AudioManager.Am.PlaySoundFishing("Sound/outWater");
            });
            sequence.Insert(timeUp, realFish.transform.DOMoveY(destY, phase2).SetEase(Ease.InSine));
            sequence.Insert(timeUp, realFish.transform.DORotate(Vector3.zero, phase2));
            // After the flight the fish is bound to the cat's bone, and showing starts only when
            // the catch animation ends; a boom fish explodes at that point.
            sequence.onComplete = () => {
                fishHelper.BindBone(fishingCat);
                fishingCat.CatchFish(() => {
                    fishingCat.ShowFish();
                    State = FishState.showing;
                    if (fishBoom)
                        fishHelper.Boom();
                });
                
            };

        }


    }

    private void Update()
    {
        // Only fishSwollow and showing are timed here; every other state waits on callbacks or UI
        // buttons.
        switch (State) {
            
            case FishState.fishSwollow: {
                if (Time.time - stateStartTime > 1.6f) {
                    FishUp();
                }
                break;
            }
            case FishState.showing: {
                if (fishBoom) {
                    // ShowRevive switches State to revive, so this fires once, 2 s into showing.
                    if (Time.time - stateStartTime > 2) {
                        ShowRevive();
                    }
                }

                //如果稳定出现，展示1秒给奖励
                else {
                    if (Time.time - stateStartTime > 1f) {
                        // ShowAward must run before PrepareNext, because it reads aimFishShadowId,
                        // which PrepareNext resets to -1. PrepareNext then sets prepare, so clicks
                        // work again while the item panel is open.
                        ShowAward();
                        PrepareNext();
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Removes and destroys the caught shadow and spawns one random replacement, keeping the shadow
    /// count steady. It then destroys the caught fish object.
    /// </summary>
    private void PrepareNext()
    {
        State = FishState.prepare;

        fishingCat.FishEdle();



        fishPool.Remove(aimFishShadowId);
        DataRt_FishShadow fishShadow = GameManager.M_Database.Lib_Fish.GetFishShadow(aimFishShadowId);
        GameManager.M_Database.Productor_Fish.DestroyFishShadow(fishShadow);
        aimFishShadowId = -1;


        MakeFish(RandomFishShadowProtoId());



        GameManager.M_Database.Productor_Fish.DestroyFishHelper(fishHelper);
        fishHelper = null;

    }

    
    public void ShowAward()
    {

        State = FishState.reward;

        // The result is added as returned, and the event is dispatched after adding so listeners
        // see the updated AwardList.
        Award award = ProductAward();
        awardList.Add(award);
        EventHelper.Dispatch(GameEventType.NewFishAward);
        GameManager.M_UI.PushPanel(UIPanelType.itemShow, new object[]{award});
    }
    
    //爆了
    //失败返回
    public void ShowRevive()
    {

        State = FishState.revive;

        // The panel receives the live awardList itself, not a copy made here.
        GameManager.M_UI.PushPanel(UIPanelType.revive, new object[]{awardList});
    }

    
    /// <summary>
    /// Draws one award from the targeted shadow's proto AwardList. Returns null when the shadow is
    /// gone or no proto is drawn.
    /// </summary>
    private Award ProductAward()
    {
        DataRt_FishShadow fishShadow = GameManager.M_Database.Lib_Fish.GetFishShadow(aimFishShadowId);
        if (fishShadow != null) {
            AwardProto awardProto = AwardLib.RandomAwardProto(fishShadow.Proto.AwardList);
            if (awardProto == null)
                return null;
            else
                return awardProto.MakeAward();
        }
        return null;
    }
    
    /// <summary>
    /// 生成鱼的影子
    /// </summary>
    public void InitFishes()
    {
        // Maps a shadow proto ID to a count; an entry with value 3 makes three shadows of that
        // proto.
        Dictionary<string, long> initInfo = FishLib.InitFishShadowNum;
        foreach (KeyValuePair<string, long> pair in initInfo) {
            string protoId = pair.Key;
            long num = pair.Value;
            for (int i = 0; i < num; i++) {
                MakeFish(protoId);
            }
        }
    }

    /// <summary>
    /// Creates a shadow under the back layer at a random spot and gives it a random facing. It
    /// wires the click to OnFishShadowClick and sends it straight toward the border it faces at a
    /// random speed of 0.9–1.1.
    /// </summary>
    public void MakeFish(string fishShadowProtoId)
    {
        DataRt_FishShadow fishShadow = GameManager.M_Database.Productor_Fish.CreateFishShadow(fishShadowProtoId);
        fishPool.Add(fishShadow.ID);

        // The ID is copied into a local so both closures call back with this shadow's ID.
        long fishShadowIdCapture = fishShadow.ID;

        fishShadow.Helper.transform.parent = _scene.BackTrans;

        fishShadow.Helper.transform.localPosition = RandomFishShadowLocalPos();

        Vector2Int dir = UnityEngine.Random.Range(0, 2) == 0 ? Vector2Int.left : Vector2Int.right;
        fishShadow.Helper.Turn(dir);

        fishShadow.Helper.SetCallBack(() => {
            OnFishShadowClick(fishShadowIdCapture);
        });

        //生成了一个鱼影，此时该鱼影并不属于物理世界，和普通影子没有区别，但如果被点击，则另算
        Vector2 destPos = new Vector2(dir == Vector2Int.left ? _scene.LeftX : _scene.RightX, fishShadow.Helper.transform.position.y);
        // On arrival OnFishArriveBorder sends the shadow back toward the other side.
        GameManager.M_Move.AddStraightWayFinding(fishShadow.Helper.gameObject, destPos, () => {
            OnFishArriveBorder(fishShadowIdCapture);
        }, false);

        fishShadow.Helper.SetSpeed(UnityEngine.Random.Range(0.9f, 1.1f));
    }

    //当影子被点击的时候
    private void OnFishShadowClick(long id)
    {

        //只有在冷却状态才会生效
        if (State != FishState.prepare) return;

        //在这里就要定位好，要鱼往哪飞啊
        //如果不是落入时间，则说明动作还没完成，完成后，会进入下一次的ToPrepared状态，在交接时间再次点击即可
        if (aimFishShadowId != -1) {
            return;
        }
        

        DataRt_FishShadow fishShadow = GameManager.M_Database.Lib_Fish.GetFishShadow(id);
        GameManager.M_Move.RemoveWayFinding(fishShadow.Helper.gameObject);
        

        if (fishShadow != null) {

            aimFishShadowId = id;

            CastTheFly(fishShadow.Helper.gameObject);


            //需要根据概率
            fishBoom = fishShadow.IsBoom();
            string fishPrefabName = fishShadow.Proto.GetFishSprite();

            boomRate += fishShadow.Proto.BoomRateIncrement;

            if (boomRate >= 100) {
                fishBoom = true;
                fishPrefabName = "Prefab_Puffer";
            }else if (fishBoom) {
                fishPrefabName = "Prefab_Puffer";
            }


            fishHelper = GameManager.M_Database.Productor_Fish.CreateFishHelper(fishPrefabName);

            GameObject fishClone = fishHelper.gameObject;

            fishClone.transform.parent = _scene.Front;

            // Starts rotated -90° around z; FishUp turns it to zero while it rises.
            fishClone.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
            
            
            // Kept hidden until the out-of-water callback in FishUp.
            fishClone.SetActive(false);

        }
    }

    /// <summary>
    /// Only an exact match with LeftX counts as the left border; any other x sends the shadow left.
    /// Each leg re-registers this method, so the shadow patrols until its pathing is removed.
    /// </summary>
    private void OnFishArriveBorder(long fishShadowId)
    {
        DataRt_FishShadow fishShadow = GameManager.M_Database.Lib_Fish.GetFishShadow(fishShadowId);
        if (fishShadow != null) {

            if (fishShadow.Helper.transform.position.x == _scene.LeftX) {
                Vector2 destPos = new Vector2(_scene.RightX, fishShadow.Helper.transform.position.y);
                GameManager.M_Move.AddStraightWayFinding(fishShadow.Helper.gameObject, destPos, () => {
                    OnFishArriveBorder(fishShadow.ID);
                }, false);
            }
            else {
                Vector2 destPos = new Vector2(_scene.LeftX, fishShadow.Helper.transform.position.y);
                GameManager.M_Move.AddStraightWayFinding(fishShadow.Helper.gameObject, destPos, () => {
                    OnFishArriveBorder(fishShadow.ID);
                }, false);
            }



        }
    }
    
    //根据概率选择出去的鱼
    private string RandomFishShadowProtoId()
    {
        // Range(0,100) yields 0–99: 0–49 small (50%), 50–79 mid (30%), 80–89 big (10%), and 90–99
        // ball (10%).
        int random = UnityEngine.Random.Range(0, 100);
        if (random < 50) {
            return "fish_small";
        }else if (random < 80) {
            return "fish_mid";
        }
        else if (random < 90) {
            return "fish_big";
        }
        else {
            return "fish_ball";
        }

    }
    
    //鱼的影子出生点
    private Vector3 RandomFishShadowLocalPos()
    {
        Rect rect = _scene.FishShadowRect;
        // Keeps a one-unit margin inside the rect; with xMin 0 and xMax 10, x falls in [1, 9].
        // Values are local because shadows are parented to BackTrans.
        float randomX = UnityEngine.Random.Range(rect.xMin + 1, rect.xMax - 1);
        float randomY = UnityEngine.Random.Range(rect.yMin + 1, rect.yMax - 1);
        return new Vector3(randomX, randomY, 0);
    }

    //新的析构
    public void Destroy(bool really)
    {
        if (!really) {

            GameManager.M_UI.PopPanel();


            foreach (long id in fishPool) {
                DataRt_FishShadow fishShadow = GameManager.M_Database.Lib_Fish.GetFishShadow(id);
                if (fishShadow != null) {
                    GameManager.M_Move.RemoveWayFinding(fishShadow.Helper.gameObject);
                    GameManager.M_Database.Productor_Fish.DestroyFishShadow(fishShadow);
                }
            }

            aimFishShadowId = -1;

            if (fishHelper != null) {
                GameManager.M_Database.Productor_Fish.DestroyFishHelper(fishHelper);
                fishHelper = null;
            }

            awardList.Clear();
            boomRate = 0;
            fishBoom = false;
            
            fishingCat.FishEdle();
            gameObject.SetActive(false);
        }
    }

    //复活
    public void Revive()
    {
        reviveCount++;
        
        //到此，释放完毕，下一步就可以继续钓鱼了
        //注意状态
        boomRate = 0;
        State = FishState.prepare;

        PrepareNext();
    }


    public void SetResumeList(List<AwardMotionData> resumeList)
    {
        this.resumeList = resumeList;
    }

    public void SetLevelUpSpecialtyList(List<String> levelUpSpecialties)
    {
        this.levelUpSpecialties = levelUpSpecialties;
    }


    #region //button回调
    public void LeaveWithReward(bool doubleAcquire)
    {
        if (!doubleAcquire)
            GameManager.M_Main.GeneralContral.AcquireAwardList(awardList);
        else 
            GameManager.M_Main.GeneralContral.DoubleAcquireAwardList(awardList);
        GameManager.M_Main.GoBackMain();
        // The main panel's resume view is filled 0.2 s after returning to main.
        TimerManager.Register(0.2f, new TimerCallBack((p) => {
                GameManager.M_UI.GetPanel(UIPanelType.main).SetResume(resumeList, levelUpSpecialties);
        }));
    }

    public void LeaveWithAwards()
    {
        // A catch in progress is abandoned. Kill(false) stops the tween without completing it, so
        // its onComplete never shows the fish.
        if (aimFishShadowId != -1) {
            aimFishShadowId = -1;
            fishingCat.FishEdle();
            
            sequence.Kill(false);
        }

        //给出"剩余物资"界面
        GameManager.M_UI.PushPanel(UIPanelType.acquire, new object[]{awardList});
    }

    public void TestCrab()
    {
        // Rotates the crab to 40° on z over 0.7 s when it exists.
        if (crabHelper != null) {
            crabHelper.RotateTo(new Vector3(0, 0, 40), 0.7f);
        }
    }
    #endregion


}
