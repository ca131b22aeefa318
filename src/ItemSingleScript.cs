/*
 * A pooled track item, such as a coin, note, power-up, obstacle, vehicle or marker, that reacts to
 * the player's trigger volumes and changes shared game state on GameManager, PlayerController and
 * ItemSkillManage. OnTriggerEnter decides what to do by checking which of the player's colliders
 * touched it. Contact with the body calls GetItem, which dispatches on itemType and mostly hands
 * scoring, damage or knock-away to HitObstaclesItem. The magnet and rainbow ranges start a homing
 * flight that Update drives, and the create/delete range starts vehicles moving or rolls for a
 * random spawn. Items leave play by despawning to the "Items" pool: directly, after the coin
 * effect, at the end of the FlyAway physics arc, or on leaving the create/delete range.
 */
using System;
using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// itemType, set on the prefab, picks the behaviour; the numeric fields below only matter to the
/// branches that read them for that type.
/// </summary>
public class ItemSingleScript:LGBaseMonoBehaviour
{
	/// <summary>
	/// 获取Item后，金币增加个数
	/// </summary>
	public int BeerScoreAdd;
	/// <summary>
	/// 获取MoneyBoxItem后，MoneyBox增加个数
	/// </summary>
	public int MoneyBoxAdd;
	/// <summary>
	/// 获取星星值增加量
	/// </summary>
	public float starAdd=0f;
	/// <summary>
	/// 获取后，金币增加个数
	/// </summary>
	public int scoreAdd=0;
	/// <summary>
	/// 获取Item后，DogBone增加个数
	/// </summary>
	public int DogBoneAdd;
	/// <summary>
	/// 碰到障碍物，生命值减少
	/// </summary>
	public int decreaseLife=0;
	/// <summary>
	/// 物体移动速度
	/// </summary>
	public int speedMove;
	/// <summary>
	/// 持续时间
	/// </summary>
	public int duration;
    /// <summary>
    /// Copied into GameManager.multiplyValue when an ItemMultiply is collected; coin and note
    /// pickups then scale by it while isMultiply is on.
    /// </summary>
    public int itemEffectValue;

	/// <summary>
	/// 物体效果
	/// </summary>
	public GameObject effectHit;
	/// <summary>
	/// Item种类
	/// </summary>
	public ItemType itemType;
	/// <summary>
	/// 是否可以FlyAway
	/// </summary>
	public bool isCanFlyItem;
	/// <summary>
	/// 获取粉色音符的分值
	/// </summary>
	public int RainbowScore;
	
	/// <summary>
	/// When true, touching the player's destroyRange sets isFly, so Update can despawn the item
	/// while destroy mode is on, provided isCanFlyItem is also set.
	/// </summary>
	public bool isNeedDestroy;
	/// <summary>
	/// 盗贼金库随机概率(变为静态，前提是Item为静态)
	/// </summary>
	public int MoneyBoxProbability;
	/// <summary>
	/// Both probabilities are loaded in LGAwake and act as "1 in n" odds, because a spawn happens
	/// only when Random.Range(0, n) returns 0. For example, n = 20 gives 5%.
	/// </summary>
	public int BeerProbability;
	/// <summary>
	/// These two effects are bound to children only for Coin items in LGAwake; CloseMultiply turns
	/// the first on and the second off.
	/// </summary>
	public GameObject m_CoinFx1;
	public GameObject m_CoinFx2;
	/// <summary>
	/// 彩虹色
	/// </summary>
	public GameObject RainbowBoow;

	/// <summary>
	/// Optional prefab that ShowHideFX instantiates at the item's position; it does not come from
	/// the pool.
	/// </summary>
	public GameObject hideFX;
    /// <summary>
    /// Fixed duration in seconds for magnet, sprint, no-die and multiply when
    /// CommonFuntion.IsConnectNetwork reports false, used instead of the GameManager durations.
    /// </summary>
    private float NoConnectNetworkTime = 6f;
	private Vector3 m_startPosition;
	/// <summary>
	/// Homing speed: FlyToPlayer sets it to 10 and Update adds 1 every frame, so the pull speeds
	/// up, e.g. 70 units per second after 60 frames.
	/// </summary>
	private float m_flyingSpeed;
	private bool m_isFlying=false;
	/// <summary>
	/// Set for vehicles and rolling stones when they enter the create range; Update then moves them
	/// forward at TempSpeed.
	/// </summary>
	private bool m_isItemRuning;
	/// <summary>
	/// Set for Rock; Update moves it at three times TempSpeed.
	/// </summary>
	private bool m_isItemDown;
    /// <summary>
    /// Countdown for the down-loop texture scroll. It falls by 5 per second, so a scroll step
    /// happens roughly every 0.2 seconds.
    /// </summary>
    private float time = 1f;
	/// <summary>
	/// 是否飞起并到某点消失
	/// </summary>
	
	private bool m_isFlyAway=false;
	public delegate int OnColliderItem(ItemSingleScript item);
	public delegate void OnTiggerExitDelegate(ItemSingleScript item);
	/// <summary>
	/// Optional callback from the item's owner. On coin and note pickups HitObstaclesItem awards 20
	/// bonus points per count it returns, so 3 gives 60.
	/// </summary>
	public OnColliderItem colliderItem;
	/// <summary>
	/// When set, it replaces the default pool despawn in OnTriggerExit, so returning the item
	/// becomes the owner's job.
	/// </summary>
	public OnTiggerExitDelegate onTiggerExit;
	public GameObject oldCollisionObj;
	/// <summary>
	/// Set by OnTriggerEnter just before GetItem. True means the player was neither flying away nor
	/// twinkling, so obstacle branches deal damage; those branches reset it after one hit.
	/// </summary>
	public bool isReductionHp;

	private Vector2 pos;
	private Vector2 posBoow;
	private GameObject m_go_RainBowAni;
    private Animation ani;
    /// <summary>
    /// Effective forward speed for running items. Update recomputes it every frame from speedMove
    /// and forces it to 0 while life is gone or the player is on the rainbow road.
    /// </summary>
    private int TempSpeed;
    /// <summary>
    /// Set by destroyRange contact on isNeedDestroy items and cleared the next time Update checks
    /// destroy mode.
    /// </summary>
    public bool isFly;
    /// <summary>
    /// Player position captured when the player's water trigger enters a Water item; its x is used
    /// again to place the player.
    /// </summary>
    public Vector3 m_WaterPos;
    private GameObject AddSpeedFX; 
    /// <summary>
    /// Vertical texture offset of the AddSpeedFX plane, stepped and wrapped in Update.
    /// </summary>
    private float Offset;
    private Rigidbody rd;

	/// <summary>
	/// Binds child effects by name according to itemType, so itemType must already be set when
	/// Awake runs. The spawn odds come from CommonData.m_RandomConfig, which must be loaded before
	/// items are created.
	/// </summary>
	protected override void LGAwake ()
	{
		base.LGAwake ();
		
		if(itemType == ItemType.Coin){
			Bind(ref m_CoinFx1,"quankuosan1");
			Bind(ref m_CoinFx2,"quankuosan2");
        }
        else if (itemType == ItemType.ItemDownLoop)
        {
            Bind(ref AddSpeedFX, "Plane");
        }
        MoneyBoxProbability = CommonData.m_RandomConfig.iChest;
        BeerProbability = CommonData.m_RandomConfig.iBeer;
	}


	// Use this for initialization
	void Start ()
	{ 
        // Overrides any inspector value, so every star credit from this item adds 0.002 to
        // GameManager.star.
        starAdd = 0.002f;
        TempSpeed = speedMove;
	}
	/// <summary>
	/// Despawns only if the "Items" pool reports this transform as spawned. A repeated call in the
	/// same hit, as in the car-life branch, therefore does nothing, and items from other pools are
	/// left alone.
	/// </summary>
	public void HideObj ()
	{
        if (PoolManager.Pools["Items"].IsSpawned(transform))
            {
                PoolManager.Pools["Items"].Despawn(transform);
            }
    }

    /// <summary>
    /// Deactivates the given object through NGUITools; null is ignored.
    /// </summary>
    public void HideObj(GameObject colliderObject)
    {
        if (colliderObject != null)
            NGUITools.SetActive(colliderObject,false);
    }

	// Update is called once per frame
	void Update ()
    {
		// Homing: moves along the unit vector toward the player at the growing m_flyingSpeed and
		// collects the item once it is within 1 unit.
		if(m_isFlying){
			Vector3 targetDir = PlayerController.instance.m_characterController.transform.position - transform.position;
			Vector3 d=targetDir/targetDir.magnitude;		

			m_flyingSpeed+=1;

			transform.Translate( m_flyingSpeed*d*Time.deltaTime);

			if (Vector3.Distance (transform.position,PlayerController.instance.m_characterController.transform.position) < 1.0f) {
				GetItem ();
			}
		}

        // Down-loop scroll: each step subtracts 0.2 and wraps on reaching -0.6. Starting from 0 it
        // runs -0.2, -0.4, -0.6, then 0.2, 0, -0.2 and so on.
        if (itemType == ItemType.ItemDownLoop)
        {
            time -= 5*Time.deltaTime;
            if (time <= 0)
            {
                Offset -= 0.2f;
                AddSpeedFX.GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(0, Offset);
                if (Offset <= -0.6f)
                {
                    Offset = 0.2f;
                }
                time = 1f;
            }
        }


        // Running items advance only while GameManager.speed is nonzero, so they stop when the
        // game stops. They use the TempSpeed left by the previous frame's check below.
        if (m_isItemRuning)
		{
            if (GameManager.instance.speed != 0)
            {
                transform.Translate(Vector3.forward * TempSpeed * Time.deltaTime);
            }
		}
		if(m_isItemDown)
		{
            if (GameManager.instance.speed != 0)
            {
                transform.Translate(Vector3.forward * TempSpeed * 3 * Time.deltaTime);
            }
		}
        // This runs after movement, so a change to zero speed only takes effect on the next frame.
        if (GameManager.instance.iLife <= 0 || CommonData.m_isInRainbowRoad)
        {
            TempSpeed = 0;
        }
        else
        {
            TempSpeed = speedMove;
        }
        // Destroy mode despawns a flagged item whose z is less than 80 ahead of the player, which
        // includes any item behind. isFly is cleared either way, so each destroyRange contact gets
        // only one check.
        if (PlayerController.instance.isDestroyObject && isFly && isCanFlyItem)
        {
            if (this.transform.position.z - PlayerController.instance.m_characterController.transform.position.z < 80)
            {
               
                HideObj();
            }
            isFly = false;
           
        }

	}
	/// <summary>
	/// Shows the first coin effect and hides the second; both are bound only for Coin items.
	/// </summary>
	public void CloseMultiply(){
		m_CoinFx1.SetActive (true);
		m_CoinFx2.SetActive (false);
	}
	/// <summary>
	/// Identifies the other collider by object identity against PlayerController.instance fields,
	/// and the first match in the else-if chain wins. The create/delete range test is a separate
	/// if, so it still runs after a match above.
	/// </summary>
	void OnTriggerEnter (Collider collisionInfo)
	{
		if (collisionInfo.gameObject == PlayerController.instance.m_characterController.gameObject) {

            // Normal contact allows damage. While the player is flying away or twinkling, the item
            // is still collected without damage, and flyable items are then knocked forward.
            if (!PlayerController.instance.isFlyAway && !PlayerController.instance.isTwinkle)
            {
				isReductionHp=true;
				GetItem();
			} else {
				isReductionHp=false;
				GetItem();
				if (isCanFlyItem) {
					FlyAway(ItemFlyAwayDirection.Forward);
				}
			}
        }
        else if (collisionInfo.gameObject == PlayerController.instance.AirBlower)
        {
            // The air blower knocks flyable items away without collecting them.
            if (isCanFlyItem)
            {
                FlyAway(ItemFlyAwayDirection.Forward);
            }
        }
        else if (collisionInfo.gameObject == PlayerController.instance.bullet)
        {
            // A bullet hit removes flyable items and plays their hide effect; nothing is scored.
            if (isCanFlyItem)
            {
                HideObj();
                ShowHideFX();
            }
        }
        else if (collisionInfo.gameObject == PlayerController.instance.ReLiveTrigger  && itemType == ItemType.ReLiveTrigger)
		{
			// Stores this object on GameManager as the reference point for reviving.
			GameManager.instance.TempRolePos = this.gameObject;
			Debug.Log("this.gameObject.transform.position"+this.gameObject.transform.position);
        }
        else if (collisionInfo.gameObject == PlayerController.instance.WaterTrigger && itemType == ItemType.Water)
        {
            // Entering water flags the player and snaps them to height 0, keeping x and z.
            PlayerController.instance.isWater = true;
            m_WaterPos = PlayerController.instance.m_characterController.transform.position;
            PlayerController.instance.m_characterController.transform.position = new Vector3(m_WaterPos.x, 0, PlayerController.instance.m_characterController.transform.position.z);
            
            Debug.Log("进入水道"); 
            
        }
        else if (collisionInfo.gameObject == PlayerController.instance.WaterTrigger && itemType == ItemType.WaterOut)
        {
            // Leaving water clears the flag, snaps the player to the stored x at height 0 and
            // resets the lane to Middle.
            PlayerController.instance.isWater = false;
            PlayerController.instance.m_characterController.transform.position = new Vector3(m_WaterPos.x, 0, PlayerController.instance.m_characterController.transform.position.z);
            PlayerController.instance.m_positionStand = PositionAtRoad.Middle;
            Debug.Log("走出水道");
        }  
		else if(collisionInfo.gameObject == PlayerController.instance.magnetRange)
		{
			//自动获取
			if(GameManager.instance.iLife > -1)
            {
				// Only coins, stars and the four note colours home in on the magnet; a life of 0
				// still passes the iLife > -1 test.
				if(itemType == ItemType.Coin || itemType == ItemType.Star
					||itemType == ItemType.YinfuBlue
					||itemType == ItemType.YinfuPink
					||itemType == ItemType.YinfuViolet
					||itemType == ItemType.YinfuYellow)
                {
					FlyToPlayer();
				}
			}
        }
		else if(collisionInfo.gameObject == PlayerController.instance.destroyRange)
        {
			// Only marks the item; Update does the despawning.
			if(isNeedDestroy == true)
            {
				//自动销毁
				isFly = true;
			}
        }
		else if(collisionInfo.gameObject == PlayerController.instance.RainBowTrigger)
		{
			//自动获取
			if(GameManager.instance.iLife > -1)
			{
				// The rainbow trigger pulls coins, stars, mutton and RedBull.
				if(itemType == ItemType.Coin || itemType == ItemType.Star || itemType == ItemType.mutton || itemType == ItemType.RedBull){
					FlyToPlayer();
				}
			}
			
		}
		
		
		// Entering the create range starts vehicles moving with a car sound (a camel sound for
		// Camel), starts rolling stones silently, drops rocks, rolls random spawns and starts the
		// coin animation.
		if(collisionInfo.gameObject == PlayerController.instance.itemCreateOrDeleteRange){
			if(itemType == ItemType.Camel){
				AudioController.instance.PlayCamel();
				m_isItemRuning=true;
			}else if(itemType == ItemType.RunDrum)
            {
				AudioController.instance.PlayCar();
				m_isItemRuning=true;
			}else if(itemType == ItemType.Motorcycle)
            {
				AudioController.instance.PlayCar();
				m_isItemRuning=true;
			}else if(itemType == ItemType.Truck )
            {
				AudioController.instance.PlayCar();
				m_isItemRuning=true;
			} else if (itemType == ItemType.Car1A) {
				AudioController.instance.PlayCar();
				m_isItemRuning=true;
			} else if (itemType == ItemType.Car1B) {
				AudioController.instance.PlayCar();
				m_isItemRuning=true;
			} else if (itemType == ItemType.Car3A) {
				AudioController.instance.PlayCar();
				m_isItemRuning=true;
			} else if (itemType == ItemType.Car3B) {
				AudioController.instance.PlayCar();
				m_isItemRuning=true;
			} else if (itemType == ItemType.Car5A) {
				AudioController.instance.PlayCar();
				m_isItemRuning=true;
			} else if (itemType == ItemType.Car5B) {
				AudioController.instance.PlayCar();
				m_isItemRuning=true;
			} else if (itemType == ItemType.Vehicle) {
				AudioController.instance.PlayCar();
				m_isItemRuning=true;
			}
			else if(itemType == ItemType.RollingStone)
            {
                m_isItemRuning = true;
			}else if(itemType == ItemType.RandomMoneyBox)
            {
				// Random money box: allowed only while MoneyBoxNum is 5 or less and MoneyBoxTime
				// is 0 or below. On success it sets MoneyBoxTime to 500 and queues a MoneyBox at
				// this item's position and rotation through ItemCreateController.
				if(GameManager.instance.MoneyBoxNum <= 5)
                {
					if(GameManager.instance.MoneyBoxTime <=0)
                    {
                        int iNumber = UnityEngine.Random.Range(0,MoneyBoxProbability);
                      
						if(iNumber == 0)
                        {
							GameManager.instance.MoneyBoxTime =500;
                            CreateItemData itemData = new CreateItemData();
                            itemData.m_ItemType = ItemType.MoneyBox;
                            itemData.m_position = transform.position;
                            itemData.m_roadType = InfiniteRoadSystem.instance.roadType;
                            itemData.m_rotation = transform.rotation;
                            ItemCreateController.instance.AddItem(itemData);
						}
					}
				}
			}else if(itemType == ItemType.RandomBeer)
            {
				// Integer division means the test holds while BeerScore is under 40 (39/10 = 3
				// passes, 40/10 = 4 fails). Beer shares the MoneyBoxTime gate with the money box,
				// but a beer spawn sets it only to 60.
				if(GameManager.instance.BeerScore/10 <= 3)
                {
					if(GameManager.instance.MoneyBoxTime <=0)
                    { 
                        int iNumber = UnityEngine.Random.Range(0,BeerProbability);
                        
						if(iNumber == 0)
                        {
                            GameManager.instance.MoneyBoxTime = 60;
                            CreateItemData itemData = new CreateItemData();
                            itemData.m_ItemType = ItemType.BeerYellow;
                            itemData.m_position = transform.position;
                            itemData.m_roadType = InfiniteRoadSystem.instance.roadType;
                            itemData.m_rotation = transform.rotation;
                            ItemCreateController.instance.AddItem(itemData);
						}
					}
				}
			}
			else if(itemType == ItemType.Rock)
			{
				m_isItemDown=true;
			}
            else if (itemType == ItemType.Coin)
            {
                // Turns on the coin's child animation as it comes into range.
                Animation ani = this.GetComponentInChildren<Animation>();
                ani.enabled = true;
            }
		}
	}
  
	/// <summary>
	/// Dispatches the pickup effect on itemType through a first-match else-if chain. Power-ups
	/// start a timed effect on PlayerController, set the matching ItemSkillManage cooldown and open
	/// flag, then despawn. Scoring and damaging types hand over to HitObstaclesItem and add a
	/// sound.
	/// </summary>
	public void GetItem(){		
		if(itemType == ItemType.Coin || itemType == ItemType.RedBull || itemType == ItemType.mutton){
			HitObstaclesItem();
			AudioController.instance.PlayGetCoin();
		}else if(itemType == ItemType.Star){
			HitStar();
			HideObj();
			AudioController.instance.PlayGetScoreItem();

		}else if(itemType == ItemType.LightBox ||itemType == ItemType.DeadTrees ||itemType == ItemType.barrier20||itemType==ItemType.Barricade){ 
			// Obstacles hurt only when damage is allowed and the player is not sliding. A sliding
			// player passes with no effect, and the item stays in play.
			if(isReductionHp==true){
                if (PlayerController.m_instance.isSlide == false)
                {
                    HitObstaclesItem();
                    isReductionHp = false;

                    AudioController.instance.PlayHit();
                }
			}

		}else if(itemType == ItemType.ItemJump){
			// Double jump lasting this item's duration, then despawn.
			PlayerController.m_instance.JumpDouble(duration);
			HideObj();	
			AudioController.instance.PlayGetItem();
        }
        else if (itemType == ItemType.ItemMagnet)
        {
            // The magnet lasts the upgraded GameManager time online or NoConnectNetworkTime
            // offline. The cooldown shown is 5 when the NowNewGuideKey pref is 1;
            // PlayerPrefs.GetInt returns 0 for a missing key, so the normal duration is used then.
            float timeMagnet = GameManager.instance.MagnetAddNum;

            if (CommonFuntion.IsConnectNetwork() == false)
            {
                PlayerController.m_instance.Magnet(NoConnectNetworkTime);

                if (PlayerPrefs.GetInt("NowNewGuideKey") == 1)
                {
                    ItemSkillManage.instance.m_CitieCoolTime = 5;
                }
                else
                {
                    ItemSkillManage.instance.m_CitieCoolTime = NoConnectNetworkTime;  
                }
                
            }
            else
            {
                PlayerController.m_instance.Magnet(timeMagnet);

                if (PlayerPrefs.GetInt("NowNewGuideKey") == 1)
                {
                    ItemSkillManage.instance.m_CitieCoolTime = 5;
                }
                else
                {
                    ItemSkillManage.instance.m_CitieCoolTime = timeMagnet;

                }
            }
            ItemSkillManage.instance.m_isOpenCiTie = true;
			HideObj();	
			AudioController.instance.PlayGetItem();

        }
        else if (itemType == ItemType.ItemSprint)
        {
            // This local hides the field named time inside the branch, so the texture-scroll
            // countdown is untouched. The sprint speed is fixed at 23.
            float time = GameManager.instance.AddSpeedSprintAddNum;

            if (CommonFuntion.IsConnectNetwork() == false)
            {
                PlayerController.m_instance.Sprint(23, NoConnectNetworkTime);
                ItemSkillManage.instance.m_AddSpeedCoolTime = NoConnectNetworkTime;
            }
            else
            {
                PlayerController.m_instance.Sprint(23, time);
                ItemSkillManage.instance.m_AddSpeedCoolTime = time;
            }
            
            ItemSkillManage.instance.m_isOpenAddSpeed = true;
			HideObj();	
			AudioController.instance.PlayAddSpeed();
			AudioController.instance.AddSpeedClip();
        }
        else if (itemType == ItemType.NoDie)
        {
            Debug.Log("GameManager.instance.FlyAwayAddNum" + GameManager.instance.FlyAwayAddNum);
            // Online, the no-die duration and cooldown come from FlyAwayAddNum, the same value the
            // ItemFlyAway branch uses.
            float time = GameManager.instance.FlyAwayAddNum;

            if (CommonFuntion.IsConnectNetwork() == false)
            {
                PlayerController.m_instance.NoDie(NoConnectNetworkTime);
                ItemSkillManage.instance.m_NodieCoolTime = NoConnectNetworkTime;

            }
            else
            {
                PlayerController.m_instance.NoDie(GameManager.instance.FlyAwayAddNum);
                ItemSkillManage.instance.m_NodieCoolTime = GameManager.instance.FlyAwayAddNum;

            }
            
            ItemSkillManage.instance.m_isOpenNodie = true;
			HideObj();	
			AudioController.instance.PlayGetItem();
        }
        else if (itemType == ItemType.ItemMultiply)
        {
            if (CommonFuntion.IsConnectNetwork() == false)
            {
                PlayerController.m_instance.Multiply(NoConnectNetworkTime);
                ItemSkillManage.instance.m_MultiplyCoolTime = NoConnectNetworkTime;
            }
            else
            {
                PlayerController.m_instance.Multiply(GameManager.instance.DoubleScoceAddNum);
                ItemSkillManage.instance.m_MultiplyCoolTime = GameManager.instance.DoubleScoceAddNum;
            }
             
            // Set after the multiply starts; later coin and note pickups scale by this value.
            GameManager.instance.multiplyValue = itemEffectValue;
            ItemSkillManage.instance.m_isOpenMultiply = true;
			HideObj();	
			AudioController.instance.PlayGetItem();
        }
        else if (itemType == ItemType.ItemAddSpeed)
        {
            // AddSpeed and DownLoop do not despawn the item here.
            PlayerController.m_instance.AddSpeed(20, duration);
			AudioController.instance.PlayGetItem();
			
        }
		else if (itemType == ItemType.ItemDownLoop)
		{
            PlayerController.m_instance.DownLoop(25, (float)duration);
			AudioController.instance.PlayGetItem();

		}
		else if(itemType == ItemType.ItemFlyAway){
            float time = GameManager.instance.FlyAwayAddNum;
            // Uses FlyAwayAddNum with no offline fallback, unlike the other timed power-ups.
            PlayerController.m_instance.FlyAway(time);
            
			HideObj();
			AudioController.instance.PlayGetItem();
        }
        else if (itemType == ItemType.ReBlood)
        {
            // Restores health through GameManager, then despawns.
            GameManager.instance.ReBlood();
			HideObj();	
			AudioController.instance.PlayRecovery();
        }
        else if (itemType == ItemType.DogBone || itemType == ItemType.Cactus||itemType== ItemType.Elfin || itemType==ItemType.LittleBird)
        {
            //饼干  -> 分值
            HitObstaclesItem();
        } else if (itemType == ItemType.Cactus )
        {
            HitObstaclesItem();
			AudioController.instance.PlayGetScoreItem();
		} else if (itemType == ItemType.Clown)
        {
			// Clown and Kiss items despawn from the "SpecialItems" pool directly, because HideObj
			// only handles the "Items" pool.
			SpecialCharacterController.instance.RunFar();
			AudioController.instance.PlayGetScoreItem();
			PlayerAnimationManager.instance.Hit();
            PoolManager.Pools["SpecialItems"].Despawn(transform);
        }
        else if (itemType == ItemType.Elfin)
        {
            HitObstaclesItem();
			AudioController.instance.PlayGetScoreItem();
		} 
		else if(itemType == ItemType.LittleBird)
        {
            HitObstaclesItem();
			AudioController.instance.PlayGetScoreItem();
		}
		else if(itemType == ItemType.Note)
        {
            HitObstaclesItem();
			AudioController.instance.PlayGetScoreItem();
			
		} 
		else if(itemType == ItemType.MoneyBox)
        {
            HitObstaclesItem();
			AudioController.instance.PlayGetItem();
        }
        else if (itemType == ItemType.badge)
        {
        }
		else if(itemType == ItemType.BeerYellow)
        {
            HitObstaclesItem();
			AudioController.instance.PlayGetItem();
			
		}
		else if(itemType == ItemType.BeerBack)
        {
            HitObstaclesItem();
			AudioController.instance.PlayGetItem();
			
		}
		else if(itemType == ItemType.YinfuBlue
			||itemType == ItemType.YinfuYellow
			||itemType == ItemType.YinfuPink
			||itemType == ItemType.YinfuViolet)
        {
            HitObstaclesItem();
			AudioController.instance.PlayGetScoreItem();
		}
		else if (itemType == ItemType.Heightjump||itemType == ItemType.Radish)
        {
            HitObstaclesItem();
        }
		else if (itemType == ItemType.ReLiveTrigger)
        {
			
		}
		
		else if(itemType == ItemType.RandomMoneyBox)
        {
            HitObstaclesItem();
			AudioController.instance.PlayGetItem();	
			
		}
		else if(itemType == ItemType.RandomBeer)
        {
            HitObstaclesItem();
			AudioController.instance.PlayGetItem();	
			
		}
        else if (itemType == ItemType.Kiss)
        {
            SpecialCharacterController.instance.GetKiss();
            PoolManager.Pools["SpecialItems"].Despawn(transform);
        }
        else
        {
            // Any other type counts as an obstacle: damage only while isReductionHp is true, but
            // the hit sound plays in either case.
            if (isReductionHp == true)
            {
                //碰到障碍物飞走
                HitObstaclesItem();
                isReductionHp = false;
            }
				AudioController.instance.PlayHit();
        }

	}

	/// <summary>
	/// Applies an item's lasting effect. Collectibles add score, stars, boxes or bones; jump pads
	/// launch the player. Any other type damages the player or car when no protective timer is
	/// running, and otherwise gets knocked away.
	/// </summary>
	void HitObstaclesItem(){
        if (itemType == ItemType.YinfuBlue || itemType == ItemType.YinfuPink || itemType == ItemType.YinfuViolet
            || itemType == ItemType.YinfuYellow || itemType == ItemType.Cactus || itemType == ItemType.Clown
            || itemType == ItemType.Elfin || itemType == ItemType.LittleBird || itemType == ItemType.Note)
        {
            //饼干 -> 分值
            if (!PlayerController.m_instance.isMultiply){
				GameManager.instance.RainbowScore+=RainbowScore;
				HitStar();
			}else{
				GameManager.instance.RainbowScore+=(int)(RainbowScore*GameManager.instance.multiplyValue);
			}

			
			if(colliderItem!=null){
				int iCount = colliderItem(this);
				if(iCount > 0){
                    GameManager.instance.coinScoreBonus += iCount * 20;
                    PlayGameUIManage.instance.ShowScoreBonusLabel(iCount*20);
				}
			}
			GameManager.instance.star+=starAdd;
			m_isFlying=false;
			
			// Notes despawn at once and show the hide effect.
			HideObj();
			ShowHideFX();
        }
        else if (itemType == ItemType.MoneyBox)
        {
            //宝箱 -> 
            GameManager.instance.MoneyBoxNum += MoneyBoxAdd;
            m_isFlying = false;
            HideObj();
        }
        else if (itemType == ItemType.DogBone)
        {
            GameManager.instance.DogBone += DogBoneAdd;
            m_isFlying = false;
            HideObj();
        }
		else if(itemType == ItemType.Cloud){
		
		}
		else if(itemType == ItemType.Heightjump ||itemType == ItemType.Radish){
			// Lifts the player one frame's worth, then triggers HeightJump(20) and a 4-second
			// rainbow state; the pad stays in play.
			PlayerController.instance.m_characterController.Move(Vector3.up * GameManager.instance.speed * Time.deltaTime);
			PlayerController.instance.HeightJump(20);
			
			m_isFlying = false;
			PlayerController.instance.RainBow(4);
		}
		else if(itemType == ItemType.Star){
			
			//增加数量
			GameManager.instance.star+=starAdd;
			
			// Advances the right-hand skill bar along with the star count.
			ItemSkillRightManager.instance.SetSkillBarAdd();
			
			m_isFlying = false;
			
			HideObj();
		}
		else if(itemType == ItemType.Coin){
			if(!PlayerController.m_instance.isMultiply){
				GameManager.instance.coin+=scoreAdd;	
				//获取冲刺点数
				HitStar();
			}else{
				GameManager.instance.coin+=(int)(scoreAdd*GameManager.instance.multiplyValue);	
				HitStar();
			}
			
			//狂欢
			if(ItemSkillRightManager.instance.isShowCrazy){
				GameManager.instance.coin+=scoreAdd*2;
				ItemSkillRightManager.instance.m_CrazyScore+=scoreAdd*ItemSkillRightManager.instance.m_CrazyAddNum*GameManager.instance.coinScore+ItemSkillRightManager.instance.m_distance*ItemSkillRightManager.instance.m_CrazyAddNum*GameManager.instance.distanceScore;
				HitStar();
			}
			
			if(colliderItem!=null){
				int iCount = colliderItem(this);
				
				if(iCount > 0){
					GameManager.instance.coinScoreBonus+=iCount*20;
					PlayGameUIManage.instance.ShowScoreBonusLabel(iCount*20);
				}
			}
			GameManager.instance.star+=starAdd;
			// The coroutine spawns the pickup effect and despawns the coin a frame later, rather
			// than this branch calling HideObj itself.
			StartCoroutine (initEffect (effectHit));
			
			m_isFlying=false;
			
		}
		else if(itemType == ItemType.RedBull){
			
			// RedBull adds a flat 50 and mutton a flat 100 to TotalScore.
			GameManager.instance.TotalScore += 50;
			
			m_isFlying = false;
			
			HideObj ();
        }
        else if (itemType == ItemType.mutton)
        {

            GameManager.instance.TotalScore += 100;

            m_isFlying = false;

            HideObj();
        }

        else if (itemType == ItemType.BeerBack || itemType == ItemType.BeerYellow)
        {
            // Both beer colours add BeerScoreAdd, which feeds the RandomBeer limit above.
            GameManager.instance.BeerScore += BeerScoreAdd;
			m_isFlying=false;
			HideObj();
        }
        else if (itemType == ItemType.ReLiveTrigger)
        {

        }
        else if (itemType == ItemType.RandomMoneyBox || itemType == ItemType.RandomBeer)
        {
            HideObj();
        }

        else if (PlayerController.m_instance.timeSprint <= 0
           && PlayerController.m_instance.SuperManTime <= 0
          && PlayerController.m_instance.GoldMicroPhoneTime <= 0
          && PlayerController.m_instance.timeNoDie <= 0)
        {

            // On foot, damage = (decreaseLife × fStartDamage + fSceneDamage) × fDamageBonus for
            // the current difficulty level, reduced by equipment.
            if (GameManager.instance.CarLife <= 0)
            {
                //扣血
                float decrease = decreaseLife;
                //关卡和场景的伤害加成
                LGDifficultyLevel config = CommonData.m_DifficultyLevelList.GetDifficultyLevelDataByLevel(InfiniteRoadSystem.instance.DifficultyLevel);
                decrease = (decreaseLife * config.fStartDamage + config.fSceneDamage) * config.fDamageBonus;
                //计算装备减少后的伤害
                float damage = decrease * GameManager.instance.f_ChangeItemDamageReduction;
                Debug.Log("正常扣血decrease = " + decrease);
                // The loop rounds the reduction up to a whole number. For example, decrease 10
                // with reduction 0.25 gives 2.5, which matches i = 3, so decrease becomes 7; an
                // exact 2.0 stays 2. Reductions above 49 are left as they are.
                if (GameManager.instance.f_ChangeItemDamageReduction > 0)
                {
                    //这个循环是进制，因为这个伤害是小数但是显示的时候是整数，所以这里加一个进位运算，吧小数变成整数
                    for (int i = 0; i < 50; i++)
                    {
                        if (damage <= i && damage > (i - 1))
                        {
                            damage = i;
                            break;
                        }
                    }
                    
                    decrease = decrease - damage;

                    Debug.Log("减少后的decrease = " + decrease);
                }
                // Life must be strictly greater than the damage to survive, so 7 life against 7
                // damage takes the death path. A survivor gets 3 seconds of twinkle, during which
                // OnTriggerEnter allows no damage.
                if (GameManager.instance.iLife > decrease)
                {
                    GameManager.instance.LossHp(decrease);
                    CameraFollowScript.instance.ShakeCamera();
                    Debug.Log("扣了" + decrease + "血,还有" + GameManager.instance.iLife + "血");
                    //得加无敌状态
                    PlayerController.instance.Twinkle(3f); 
                    PlayerController.instance.SetSpecialSkills(3f);
                    PlayerController.instance.TwinkleDestroyObject();

                    PlayerAnimationManager.instance.Hit();
                }
                else
                {
                    // While GameManager.m_EndRushing is true, a lethal hit takes no health and
                    // does not kill.
                    if (GameManager.instance.m_EndRushing == false)
                    {
                        GameManager.instance.LossHp(decrease);
                        Debug.Log("......................");
                        GameManager.instance.IsDead();
                        CameraFollowScript.instance.ShakeCamera();
                    }
                }
                HideObj();
            }
            else
            {
                //扣汽车的血量
                if (CommonData.now_car != null && CommonData.now_car.iType == 1)
                {
                    if (PlayerController.instance.characterState == CharacterState.Car && GameManager.instance.CarLife > 0)
                    {
                        GameManager.instance.CarLife--;
                        HideObj();
                        if (GameManager.instance.CarLife == 1)
                        {
                            PlayerController.instance.Protect.SetActive(false);
                            AudioController.instance.PlayProtectBreak();
                            HideObj();
                        }
                        else if (GameManager.instance.CarLife == 0)
                        {
                            ItemSkillManage.instance.m_isAddSpeedCooling = false;
                            ItemSkillManage.instance.m_TweenPos.PlayReverse();
                            ItemSkillManage.instance.m_TweenPos.enabled = false;
                            PlayerController.instance.HideCar();
                            PlayerController.instance.timeStartSprint = 0;
                            ItemSkillRightManager.instance.CloseCrazy();
                            ItemSkillManage.instance.CloseTween();
                            ItemSkillRightManager.instance.m_spr_AddSpeedSkillBar.fillAmount = 0;
                            HideObj();
                        }
                    }
                }
            }
        }
        else
        {
            // Any of the sprint, superman, gold microphone or no-die timers protects the player,
            // and the obstacle is knocked forward instead.
            FlyAway(ItemFlyAwayDirection.Forward);
        }
	}

	 /// <summary>
	 /// Shared star credit: adds starAdd, advances the skill bar and stops homing.
	 /// </summary>
	 void HitStar(){
		//增加数量
		GameManager.instance.star+=starAdd;
		
		ItemSkillRightManager.instance.SetSkillBarAdd();
		
		m_isFlying = false;
	}

    public void ShowHideFX()
    {
        if (hideFX != null)
        {
            // The effect is instantiated, not pooled.
            Instantiate(hideFX, gameObject.transform.position, Quaternion.identity);
        }
    }

    public void ShowRainbowBoow()
    {
        posBoow = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);
        Vector2 p = Camera.main.WorldToScreenPoint(posBoow);
        // The rainbow effect appears at the item and is destroyed after 1 second.
        GameObject go_RainBowAni = (GameObject)Instantiate(RainbowBoow, gameObject.transform.position, Quaternion.identity);

        Destroy(go_RainBowAni, 1f);
    }

    /// <summary>
    /// Spawns the coin pickup effect from the "Items" pool. Yielding a non-null object waits one
    /// frame, then the effect is placed just ahead of the player and the coin is despawned.
    /// </summary>
    IEnumerator initEffect(GameObject prefab)
    {
        Transform go = PoolManager.Pools["Items"].Spawn(prefab.transform);
        yield return go;
        go.GetComponent<CoinGetEffect>().Init(0.3f);
		go.position = PlayerController.instance.m_characterController.transform.position + new Vector3(0.05f,0.3f,1);

		HideObj();
		
    }

	/// <summary>
	/// 自动向玩家飞去,获取道具
	/// </summary>
	void FlyToPlayer ()
	{
			// Homing starts at speed 10; Update drives the movement while m_isFlying is true.
			m_flyingSpeed = 10;
			m_startPosition = transform.position + new Vector3(0, 2, 0);
			m_isFlying = true;
	}

	/// <summary>
	/// item飞离原来的位置
	/// </summary>
	public void  FlyAway (ItemFlyAwayDirection direction)
	{
		// Adds a Rigidbody if there is none, then launches at 11 up and 50 forward, with 3 to the
		// side for Left or Right. ItemRotate runs after 0.1 seconds and FlyEnd after 3 seconds.
		rd = GetComponent<Rigidbody>();
		if(rd == null)
		{
			rd=gameObject.AddComponent<Rigidbody>();
		}

		//设置被碰撞到时飞离的方向
		switch(direction){
			case ItemFlyAwayDirection.Forward:
				rd.velocity = new Vector3(0, 11, 50);
				break;
			case ItemFlyAwayDirection.Left:
				rd.velocity = new Vector3(-3, 11, 50);
				break;
			case ItemFlyAwayDirection.Right:
				rd.velocity =  new Vector3(3, 11, 50);
				break;
		}
		//飞起来旋转
		Invoke( "ItemRotate",0.1f);
		m_isFlyAway = true;

		//飞行结束
		Invoke("FlyEnd",3f);		
	}
	public void ItemRotate(){
		// The integer overload gives whole degrees from 0 to 359 on each axis, tweened over 2
		// seconds.
		float x =UnityEngine.Random.Range (0,360);
		float y =UnityEngine.Random.Range (0,360);
		float z =UnityEngine.Random.Range (0, 360);
		Quaternion toRotation = Quaternion.Euler(x,y,z); 
		TweenRotation.Begin(gameObject,2,toRotation);
	}
	 /// <summary>
	 /// Removes the Rigidbody and rotation tween added during the flight, so the pooled object
	 /// comes back without them. It despawns only when a Rigidbody was present.
	 /// </summary>
	 void FlyEnd(){
		Rigidbody rd= GetComponent<Rigidbody>();	

		TweenRotation t = GetComponent<TweenRotation> ();
		 
		if(rd!=null){
			Destroy (rd);
			System.GC.Collect();
			if (PoolManager.Pools["Items"].IsSpawned(transform))
            {
                PoolManager.Pools["Items"].Despawn(transform);
            }
		}
		if(t!=null){
			Destroy (t);
			System.GC.Collect();
		}
       
		m_isFlyAway = false;
	}
	

	
	/// <summary>
	/// Leaving the create/delete range hands the item to onTiggerExit if it is set, and otherwise
	/// despawns it if it came from the "Items" pool.
	/// </summary>
	void OnTriggerExit(Collider collisionInfo){
		if(collisionInfo.gameObject == PlayerController.instance.itemCreateOrDeleteRange){
			

			if(onTiggerExit!=null){
				onTiggerExit(this);
			}else{
                if (PoolManager.Pools["Items"].IsSpawned(transform))
                {
                    PoolManager.Pools["Items"].Despawn(transform);
                }
			}

		}
	}
}
