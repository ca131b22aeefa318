/*
 * Fills one row of the pause screen's task list from an LGTaskItemInfoData. The row has a
 * task-name sprite, a progress label, a target label and a finish mark. LGAwake must run first: it
 * binds the child objects, takes the progress label's own colours as the unfinished look, and
 * takes the target label's colours as the finished look. Init and InitData both reset the row to
 * the unfinished look and then pick a branch by iType. Init blends the stored iNow with live
 * values read from GameManager, while InitData shows the stored iNow alone, and either call leaves
 * isFinish telling whether the target was reached.
 */
using UnityEngine;
using LG;

public class StopTaskItemInfo : LGBaseMonoBehaviour
{
    GameObject m_go_TaskName;
    UISprite m_spr_TaskName;

    GameObject m_go_NowNumLabel;
    UILabel m_lab_NowNumLabel;

    GameObject m_go_NowSumLabel;
    UILabel m_lab_NowSumLabel;

    GameObject m_go_Finish;

    /// <summary>
    /// Both colour pairs are applied to the progress label. The start pair is copied from that
    /// label at wake-up and the finish pair from the target label, so a finished row shows its
    /// progress number in the target label's colours.
    /// </summary>
    Color startColor;
    Color finishColor;

    Color startEffectColor;
    Color finishEffectColor;

    /// <summary>
    /// Set only by the UseBallNum branch of Init and InitData, to the stored iNow; rows of other
    /// task types keep whatever an earlier call left here.
    /// </summary>
    public float startNum;
    /// <summary>
    /// Result of the last Init or InitData call: reset to false at the start of each, then set true
    /// by whichever branch finds the target reached.
    /// </summary>
    public bool isFinish = false;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Binds children by name and caches their UISprite and UILabel components. The colour reads at
    /// the end depend on those labels being bound first, and they capture whatever colours the
    /// labels carry at that moment.
    /// </summary>
    protected override void LGAwake()
    {
        Bind(ref m_go_TaskName, "LG_Spr_TaskName");
        m_spr_TaskName = m_go_TaskName.GetComponent<UISprite>();

        Bind(ref m_go_NowNumLabel, "LG_Lbl_NowNumLabel");
        m_lab_NowNumLabel = m_go_NowNumLabel.GetComponent<UILabel>();

        Bind(ref m_go_NowSumLabel, "LG_Lbl_NowSumLabel");
        m_lab_NowSumLabel = m_go_NowSumLabel.GetComponent<UILabel>();

        Bind(ref m_go_Finish, "LG_Spr_Finish");

        // These gradientBottom and effectColor pairs are the only two looks Init and InitData
        // switch between, so later colour changes on the labels are overwritten by the next call.
        startColor = m_lab_NowNumLabel.gradientBottom;
        finishColor = m_lab_NowSumLabel.gradientBottom;

        startEffectColor = m_lab_NowNumLabel.effectColor;
        finishEffectColor = m_lab_NowSumLabel.effectColor;
    }

    /// <summary>
    /// Shows a row mixing stored progress with the current run's live numbers from GameManager.
    /// "Cur" types show the stored iNow once it has reached the target and otherwise the live
    /// value; "Add" types show stored plus live; the rest show the stored iNow. Example for AddCoin
    /// with iNow 120, aim 150 and a live coin count of 30: the label reads 150 and the row is
    /// marked finished.
    /// </summary>
    public void Init(LGTaskItemInfoData data)
    {
        // Every call first puts the row back to the unfinished look, because StopUIManage reuses
        // row objects for different tasks and a row may still show an earlier finished state.
        NGUITools.SetActive(m_go_Finish, false);

        m_lab_NowNumLabel.gradientBottom = startColor;
        m_lab_NowNumLabel.effectColor = startEffectColor;

        isFinish = false;
        // An iType with no matching case leaves the sprite name and both label texts as an earlier
        // call set them, while the finish mark and colours are still reset.
        switch (data.iType)
        {
            case (int)TaskState.UseBallNum:
                {
                    // The sprite name is built from the numeric iType, so each task type needs a
                    // sprite of that name in the atlas.
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    startNum = data.iNow;
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    // UseBallNum compares the stored count only; no live value is read.
                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                 }
                break;


            case (int)TaskState.CurCoin:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    // Once the stored value has reached the target it is shown as is; otherwise
                    // the live coin count is shown instead, truncated to an int for the label.
                    if (data.iNow >= data.iAim)
                    {
                        m_lab_NowNumLabel.text = data.iNow.ToString();
                    }
                    else
                    {
                        m_lab_NowNumLabel.text = ((int)GameManager.instance.coin).ToString();
                    }
                    
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    // The row is finished when either the stored iNow or the live coin count has
                    // reached the target, the same value the label shows.
                    if (data.iNow >= data.iAim || GameManager.instance.coin >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            case (int)TaskState.AddCoin:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    // The label shows stored plus live coins with the live part truncated to an
                    // int, while the finish test below adds the uncast value. Example: iNow 40,
                    // coin 60, aim 100 gives the label 100 and a finished row.
                    m_lab_NowNumLabel.text = (data.iNow + (int)GameManager.instance.coin).ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow + GameManager.instance.coin >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            case (int)TaskState.CurBeerBottle:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        m_lab_NowNumLabel.text = data.iNow.ToString();
                    }
                    else
                    {
                        // BeerScore is divided by 10 before it is shown or compared, so a
                        // BeerScore of 250 counts as 25 toward the target.
                        m_lab_NowNumLabel.text = (GameManager.instance.BeerScore / 10).ToString();
                    }

                    m_lab_NowSumLabel.text = data.iAim.ToString();
                        
                    // Example: iNow 10, aim 20 and BeerScore 210 give a live value of 21, so the
                    // label shows 21 and the row finishes although the stored value is short.
                    if (data.iNow >= data.iAim || GameManager.instance.BeerScore / 10 >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            case (int)TaskState.AddBeerBottle:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    // Stored plus live beer count, with the live part again in units of BeerScore
                    // divided by 10.
                    m_lab_NowNumLabel.text = (data.iNow + GameManager.instance.BeerScore / 10).ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow + GameManager.instance.BeerScore / 10 >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            case (int)TaskState.CurExitDis:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        m_lab_NowNumLabel.text = data.iNow.ToString();
                    }
                    else
                    {
                        // The distance is truncated to an int for the label only; the finish test
                        // below compares the uncast distance. Example: iNow 500, aim 1000,
                        // distance 1200 gives the label 1200 and a finished row.
                        m_lab_NowNumLabel.text = ((int)GameManager.instance.distance).ToString();
                    }

                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim || GameManager.instance.distance >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            case (int)TaskState.AddExitDis:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    // Same pattern as AddCoin: stored iNow plus the live distance, truncated for
                    // the label and uncast in the test.
                    m_lab_NowNumLabel.text = (data.iNow + (int)GameManager.instance.distance).ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow + GameManager.instance.distance >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            case (int)TaskState.UseItem:
                {
                    // UseItem rows pick a sprite per item as well as per type, by adding "_" and
                    // iObj to the name.
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString() + "_" + data.iObj.ToString();

                    // The progress text is iNow, or iNow + 1 when one of the buff items picked for
                    // this round is the task's object.
                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    // Only StartSprint, EndSprint and AddHP are checked against iObj; any other
                    // selected item is skipped. Matching more than once still gives iNow + 1,
                    // since each match writes the same text.
                    foreach (BuffItemType item in CommonData.m_selectBuffItemList)
                    {
                        switch (item)
                        {
                            case BuffItemType.StartSprint:
                                {
                                    if ((int)item == data.iObj)
                                    {
                                        m_lab_NowNumLabel.text = (data.iNow + 1).ToString();
                                    }
                                }
                            break;

                            case BuffItemType.EndSprint:
                                {
                                    if ((int)item == data.iObj)
                                    {
                                        m_lab_NowNumLabel.text = (data.iNow + 1).ToString();
                                    }
                                }
                                break;

                            case BuffItemType.AddHP:
                                {
                                    if ((int)item == data.iObj)
                                    {
                                        m_lab_NowNumLabel.text = (data.iNow + 1).ToString();
                                    }
                                }
                                break;
                        }
                    }

                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    // The finish test here uses the stored iNow only, so the extra one added to
                    // the label above does not decide whether the row is finished.
                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            case (int)TaskState.CurTotalScore:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        m_lab_NowNumLabel.text = data.iNow.ToString();
                    }
                    else
                    {
                        // The live value is TotalScore plus AddTotalScore, each cast to int before
                        // adding for the label, while the test below adds the uncast values.
                        m_lab_NowNumLabel.text = ((int)GameManager.instance.TotalScore + (int)GameManager.instance.AddTotalScore).ToString();
                    }

                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim || GameManager.instance.TotalScore + GameManager.instance.AddTotalScore >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            case (int)TaskState.CurShop:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();
                              
                    // CurShop and CurPurchase read no live value, so Init and InitData give the
                    // same result for them.
                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            case (int)TaskState.CurPurchase:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


        }
        // Resizes the sprite to the native size of the sprite name just set, since task-name
        // sprites may differ in size.
        m_spr_TaskName.MakePixelPerfect();
    }


    /// <summary>
    /// Shows the row from stored data alone: every branch writes iNow and iAim and marks the row
    /// finished only when iNow has reached iAim, reading nothing from GameManager. UseItem still
    /// adds one to the shown count when its item is among the selected buff items, the same as in
    /// Init.
    /// </summary>
    public void InitData(LGTaskItemInfoData data)
    {
        NGUITools.SetActive(m_go_Finish, false);

        m_lab_NowNumLabel.gradientBottom = startColor;
        m_lab_NowNumLabel.effectColor = startEffectColor;

        isFinish = false;
        switch (data.iType)
        {
            case (int)TaskState.UseBallNum:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    // As in Init, startNum is only updated for UseBallNum rows.
                    startNum = data.iNow;
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            //当前拥有的金币数
            case (int)TaskState.CurCoin:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;

              
            //当局累计获得的金币数
            case (int)TaskState.AddCoin:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;

                
            //当前拥有酒瓶数量
            case (int)TaskState.CurBeerBottle:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            //当局累计获得酒瓶数量
            case (int)TaskState.AddBeerBottle:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            //当前最大的延续距离
            case (int)TaskState.CurExitDis:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            //当局里程表增加距离
            case (int)TaskState.AddExitDis:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            //使用道具
            case (int)TaskState.UseItem:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString() + "_" + data.iObj.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    foreach (BuffItemType item in CommonData.m_selectBuffItemList)
                    {
                        switch (item)
                        {
                            case BuffItemType.StartSprint:
                                {
                                    if ((int)item == data.iObj)
                                    {
                                        m_lab_NowNumLabel.text = (data.iNow + 1).ToString();
                                    }
                                }
                                break;


                            case BuffItemType.EndSprint:
                                {
                                    if ((int)item == data.iObj)
                                    {
                                        m_lab_NowNumLabel.text = (data.iNow + 1).ToString();
                                    }
                                }
                                break;


                            case BuffItemType.AddHP:
                                {
                                    if ((int)item == data.iObj)
                                    {
                                        m_lab_NowNumLabel.text = (data.iNow + 1).ToString();
                                    }
                                }
                                break;
                        }
                    }

                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;


            //当前旅途兑换值
            case (int)TaskState.CurTotalScore:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();
                              
                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                
                }
                break;


            //在超市中
            case (int)TaskState.CurShop:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }

                }
                break;


            //在自动售货处购物
            case (int)TaskState.CurPurchase:
                {
                    m_spr_TaskName.spriteName = "stop_taskname_0" + data.iType.ToString();

                    m_lab_NowNumLabel.text = data.iNow.ToString();
                    m_lab_NowSumLabel.text = data.iAim.ToString();

                    if (data.iNow >= data.iAim)
                    {
                        NGUITools.SetActive(m_go_Finish, true);
                        isFinish = true;

                        m_lab_NowNumLabel.gradientBottom = finishColor;
                        m_lab_NowNumLabel.effectColor = finishEffectColor;
                    }
                }
                break;
        }
        // As in Init, the sprite is resized after its name changes.
        m_spr_TaskName.MakePixelPerfect();
    }

	// Update is called once per frame
	void Update () {
	}
}
