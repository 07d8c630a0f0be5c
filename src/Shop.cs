/*
 * Runs the shop screen: it keeps one selected robot from RobotsList.list and shows its model,
 * price and stat bars. The player can step between robots, buy or equip them, and buy upgrade
 * levels for four player stats. OpenShop selects the robot with prefabID 1 and refreshes the view.
 * NextObject, PrevObject and BuyObject change state and then call UpdateSelectedObject to redraw
 * the buttons and respawn the model. Every purchase goes through a confirm panel whose Yes and No
 * buttons get listeners added on each opening and cleared in CloseConfirmPanel; a shortfall found
 * by NotHaveMoney turns the request into an offer of a rewarded video.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    /// <summary>
    /// Static handle to the first Shop that wakes; later instances do not replace it, and OnDestroy
    /// sets it back to null.
    /// </summary>
    public static Shop Instance;

    /// <summary>
    /// Static, so the selection outlives the Shop component; every navigation helper below searches
    /// RobotsList.list for this exact reference.
    /// </summary>
    public static Robot SelectedObject { get; private set; }       //текущий отображаемый объект
    /// <summary>
    /// The spawned model of SelectedObject under ModelSpawnPoint; it is destroyed before a new one
    /// spawns and when the shop closes.
    /// </summary>
    public GameObject SelectedObjectModel { get; private set; }
    public bool isOpened { get; private set; }

    public Transform ModelSpawnPoint;

    /// <summary>
    /// Question texts for the stat upgrade confirm panel, chosen in OpenConfirmBuyStat by matching
    /// the stat.
    /// </summary>
    public string upgradeAccelQuestion = "Do you really want to increase the acceleration duration";
    public string upgradeRangeQuestion = "Do you really want to increase the range of explosion";
    public string upgradeTimeAfterDeathQuestion = "Do you really want to decrease death period after being killed";
    public string upgradeTimeAfterSuicideQuestion = "Do you really want to decrease death period after suicide";

    /// <summary>
    /// An interstitial shows after an upgrade purchase when the improvements count is a multiple of
    /// this value.
    /// </summary>
    [SerializeField] int showIntersitialPerASquires = 2;
    /// <summary>
    /// Base cost of one upgrade level, multiplied by the level number in GetAdvancedStatPrice.
    /// </summary>
    [SerializeField] int advancedStat_price = 300;
    [SerializeField] float robotPosOffsetX = 5.73f, robotPosOffsetY = 0.7f;
    /// <summary>
    /// Multiplier used in UpdateSelectedObject when the screen ratio falls below the reference
    /// ratio.
    /// </summary>
    [SerializeField] float offsetFactor = 1.04f;
    [SerializeField] int advancedStat_priceFactor = 2;

    public bool ShowIntersitial()
    {
        // BuyPlayerStat raises the count before asking, so with the default of 2 the second,
        // fourth and sixth upgrades return true and the third returns false.
        return PlayerData.imporvementsCount % showIntersitialPerASquires == 0;
    }

    /// <summary>
    /// True when the player's robot dictionary has this prefab id as a key.
    /// </summary>
    public static bool AlreadyPurchased(int id)         //куплен ли этот объект
    {
        bool purchased = false;

        if (PlayerData.Robots.ContainsKey(id))
        {
            purchased = true;
        }

        return purchased;
    }

    /// <summary>
    /// Money equal to the price is enough. With 300 money, a 300 item passes and a 301 item is
    /// refused.
    /// </summary>
    public static bool NotHaveMoney(int price)          //не хватает ли денег на покупку
    {
        bool notHave = true;

        if (price <= PlayerData.Money) notHave = false;

        return notHave;
    }

    public int GetAdvancedStatPrice(int lvl)
    {
        // Linear in level: with the default base of 300, level 1 costs 300 and level 3 costs 900.
        // Callers pass the current level plus one.
        int price = advancedStat_price * lvl;

        return price;
    }

    /// <summary>
    /// True only when SelectedObject sits at the last index; a selection missing from the list
    /// gives false.
    /// </summary>
    private bool LastObjectIndex()           //проверка, действительно ли этот объект последний в списке
    {
        bool last = false;

        for (int i = 0; i < RobotsList.list.Count; i++)
        {
            if (RobotsList.list[i] == SelectedObject)      //найти текущий объект в протне
            {
                int x = i + 1;      //если следующий объект это не последний в списке то его нужно вывести на екран после кнопки "следующий"
                if (x == RobotsList.list.Count)  //это последний
                {
                    last = true;
                    break;
                }
            }
        }

        return last;
    }

    /// <summary>
    /// True only when SelectedObject is at index 0 of RobotsList.list; a selection missing from the
    /// list gives false.
    /// </summary>
    private bool FirstObjectIndex()
    {
        bool first = false;

        for (int i = 0; i < RobotsList.list.Count; i++)
        {
            if (RobotsList.list[i] == SelectedObject && i == 0)     //если объект первий в списке
            {
                first = true;
                break;
            }
        }

        return first;
    }

    /// <summary>
    /// Returns the found index plus one, or 0 when the selection is missing. NextObject calls it
    /// only after LastObjectIndex is false, so the result stays inside the list. With three robots
    /// and the selection at index 1, it returns 2.
    /// </summary>
    private int GetNextObjectIndex()
    {
        int nextIndex = 0;      //номер следующего обекта в списке

        for (int i = 0; i < RobotsList.list.Count; i++)
        {
            if (RobotsList.list[i] == SelectedObject)      //найти текущий объект в протне
            {
                nextIndex = i;
                nextIndex++;                              //следующий после текущего в списке объект
                break;
            }
        }

        return nextIndex;
    }

    /// <summary>
    /// Returns the found index minus one, held at 0, or 0 when the selection is missing. With the
    /// selection at index 2, it returns 1.
    /// </summary>
    private int GetPrevObjectIndex()
    {
        int prevIndex = 0;      //номер следующего обекта в списке

        for (int i = 0; i < RobotsList.list.Count; i++)
        {
            if (RobotsList.list[i] == SelectedObject)      //найти текущий объект в протне
            {
                prevIndex = i;
                if (prevIndex > 0)
                {
                    prevIndex--;                              //предидущий после текущего в списке объект
                }
                break;
            }
        }

        return prevIndex;
    }

    /// <summary>
    /// Linear search by prefabID: the first match wins, and null comes back when no robot has the
    /// id.
    /// </summary>
    public Robot GetObjectById(int id)       //вернуть объект по id
    {
        Robot obj = null;

        foreach (Robot _obj in RobotsList.list)
        {
            if (_obj.prefabID == id)
            {
                obj = _obj;
                break;
            }
        }

        return obj;
    }

    void Awake()
    {
        if (Instance == null)
            Instance = this;

        // Returning to the menu closes the shop; OnDestroy removes this handler so the static
        // event does not keep calling a destroyed Shop.
        EventsContainer.OnReturnToMenu += CloseShop;
    }

    void OnDestroy()
    {
        Instance = null;

        EventsContainer.OnReturnToMenu -= CloseShop;
    }

    void Update()
    {
        // Each release of the M key adds 5000 money, with no other condition.
        if (Input.GetKeyUp(KeyCode.M)) PlayerData.AddMoney(5000);
    }

    public void OpenShop()
    {
        isOpened = true;

        // If no robot has prefabID 1, SelectedObject becomes null and UpdateSelectedObject returns
        // without drawing.
        SelectedObject = GetObjectById(1);      //по умолчанию отображать робота id 1
        UpdateSelectedObject();

        UpdatePlayerParameters();
    }

    public void CloseShop()
    {
        if (SelectedObjectModel != null) Destroy(SelectedObjectModel);

        UIShop.Instance.img_needBuy.gameObject.SetActive(false);

        isOpened = false;
    }

    public void OpenConfirmBuyObject()
    {
        if (SelectedObject == null) return;

        // An unaffordable robot opens the rewarded video offer instead of the purchase question.
        if (NotHaveMoney(SelectedObject.Price))
        {
            OpenConfirmShowByReward();
            return;
        }

        string objectName = "<color=#fef65b>" + SelectedObject.Name + "</color>\n";
        string objectPrice = "<color=#fef65b>" + SelectedObject.Price + "</color>";

        UIShop.Instance.txt_confirmQuestion.text = objectName + "Do you really want to asquire a new robot for " + objectPrice + "?";

        // Listeners pile up on each opening. CloseConfirmPanel clears all of them, so every panel
        // path has to end there before the panel opens again.
        UIShop.Instance.btn_confirmYes.onClick.AddListener(BuyObject);
        // Yes both buys and closes; BuyObject repeats the null, ownership and money checks itself.
        UIShop.Instance.btn_confirmYes.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.btn_confirmNo.onClick.AddListener(CloseConfirmPanel);

        UIShop.Instance.confirmPanel.SetActive(true);

        SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_click);
    }

    public void OpenConfirmBuyStat(int id)
    {
        // Ids without a stat entry are ignored.
        if (!PlayerData.Stats.ContainsKey(id)) return;

        StatBase stat = PlayerData.Stats[id];

        // The next level's price is checked: at level 2, level 3 costs 900 with the default base.
        if (NotHaveMoney(GetAdvancedStatPrice(stat.CurLvl + 1)))
        {
            print("player money: " + PlayerData.Money + "; stat lvl: " + stat.CurLvl + "; stat id: " + id + "; cost: " + GetAdvancedStatPrice(stat.CurLvl + 1));
            OpenConfirmShowByReward();
            return;
        }

        string question = string.Empty;

        // The stat is matched by reference against the four PlayerData stat fields. With no match
        // the question stays empty, and only the name and price are shown.
        if (stat == PlayerData.AccelerationTime_stat) question = upgradeAccelQuestion;
        if (stat == PlayerData.ExplodeRadius_stat) question = upgradeRangeQuestion;
        if (stat == PlayerData.TimeAfterSuicide_stat) question = upgradeTimeAfterSuicideQuestion;
        if (stat == PlayerData.TimeAfterDestroy_stat) question = upgradeTimeAfterDeathQuestion;

        string objectName = "<color=#fef65b>" + stat.Name + "</color>\n";              //выделяем оранжевым цветом
        string objectPrice = "<color=#fef65b>" + GetAdvancedStatPrice(stat.CurLvl + 1) + "</color>";

        UIShop.Instance.txt_confirmQuestion.text = objectName + question + " for " + objectPrice + "?";

        // The lambda captures id, so Yes buys the stat this panel was opened for.
        UIShop.Instance.btn_confirmYes.onClick.AddListener(() => BuyPlayerStat(id));
        UIShop.Instance.btn_confirmYes.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.btn_confirmNo.onClick.AddListener(CloseConfirmPanel);

        UIShop.Instance.confirmPanel.SetActive(true);

        SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_click);
    }

    public void OpenConfirmShowByReward()
    {
        string outMoney = "<color=#fef65b>Out of money</color>\n";
        // GetReward(false) supplies only the amount shown in the text; pressing Yes calls
        // Menu.Instance.ShowRewarded.
        string moneyCount = "<color=#fef65b>" + RewardController.GetReward(false) + "</color>";

        UIShop.Instance.txt_confirmQuestion.text = outMoney + "You don't have enough money. Do you want to earn " + moneyCount + " by viewing a rewarded video?";

        UIShop.Instance.btn_confirmYes.onClick.AddListener(() => Menu.Instance.ShowRewarded());
        UIShop.Instance.btn_confirmYes.onClick.AddListener(CloseConfirmPanel);
        UIShop.Instance.btn_confirmNo.onClick.AddListener(CloseConfirmPanel);

        UIShop.Instance.confirmPanel.SetActive(true);

        SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_click);
    }

    /// <summary>
    /// Ends every confirm panel: it hides the panel and clears both buttons' listeners and the
    /// text, so the next opening starts with no stale handlers.
    /// </summary>
    public void CloseConfirmPanel()
    {
        UIShop.Instance.confirmPanel.SetActive(false);
        UIShop.Instance.btn_confirmNo.onClick.RemoveAllListeners();
        UIShop.Instance.btn_confirmYes.onClick.RemoveAllListeners();

        UIShop.Instance.txt_confirmQuestion.text = string.Empty;

        SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_click);
    }

    public void BuyObject()
    {
        if (SelectedObject == null) return;
        if (AlreadyPurchased(SelectedObject.prefabID)) return;
        if (NotHaveMoney(SelectedObject.Price)) return;

        // Money is taken before the robot is added, and both are written by one SavePlayerData
        // call.
        PlayerData.AddMoney(-SelectedObject.Price);
        PlayerData.AddNewRobotData(SelectedObject);
        PlayerData.SavePlayerData();

        // The redraw swaps Buy for Use, since the robot is now owned.
        UpdateSelectedObject(); //обновить текущий отображаемый объект (кнопки, цену, параметры)

        SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_buyRobot);
    }

    public void BuyPlayerStat(int id)
    {
        int nextLvl = 0;
        int price = 0;

        // Ids 1 to 4 map to acceleration, explosion radius, respawn after suicide and respawn
        // after destruction. Each case prices the next level and pays for it and sets it only when
        // affordable.
        switch (id)
        {
            case 1:             //приобрести ускорение
                nextLvl = PlayerData.AccelerationTime_stat.CurLvl + 1;
                price = GetAdvancedStatPrice(nextLvl);
                if (!NotHaveMoney(price))
                {
                    PlayerData.AddMoney(-price);
                    PlayerData.SetAccelerationTimeStat(nextLvl);
                }
                break;
            case 2:           //приобрести дистанцию взрыва
                nextLvl = PlayerData.ExplodeRadius_stat.CurLvl + 1;
                price = GetAdvancedStatPrice(nextLvl);
                if (!NotHaveMoney(price))
                {
                    PlayerData.AddMoney(-price);
                    PlayerData.SetExplodeRadiusStat(nextLvl);
                }
                break;
            case 3:          //приобрести уменьшение времени возрождения после самоуничтожения
                nextLvl = PlayerData.TimeAfterSuicide_stat.CurLvl + 1;
                price = GetAdvancedStatPrice(nextLvl);
                if (!NotHaveMoney(price))
                {
                    PlayerData.AddMoney(-price);
                    PlayerData.SetRespawnTimeAfterSuicideStat(nextLvl);
                }
                break;
            case 4:         //приобрести уменьшение времени возрождения после смерти
                nextLvl = PlayerData.TimeAfterDestroy_stat.CurLvl + 1;
                price = GetAdvancedStatPrice(nextLvl);
                if (!NotHaveMoney(price))
                {
                    PlayerData.AddMoney(-price);
                    PlayerData.SetRespawnTimeAfterDestroyStat(nextLvl);
                }
                break;
            // Unknown ids return here, so nothing after the switch runs for them.
            default: print("error buy stat: incurrect id: " + id);
                return;
        }

        // For ids 1 to 4 these steps run whether or not the money check inside the case passed.
        PlayerData.imporvementsCount++;
        PlayerData.SavePlayerData();
        UpdatePlayerParameters();

        EventsContainer.CallAsquireImporvement();

        SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_buyResearch);

        // The count was raised above, so the interstitial check includes this purchase.
        if(ShowIntersitial())
        {
            AdsManager.Instance.ShowVideo();
        }
    }

    public void UpdateRobotStats()     //обновить спрайты очков статистики
    {
        if (SelectedObject == null) return;

        // Each ratio is the robot's value over the class-wide maximum. UIShop.SetPointsLevel
        // receives it together with the filled and empty sprites for that bar.
        float hpPointf = SelectedObject.HitPoints / Robot.maxHitPoints;
        float speedPointf = SelectedObject.MoveSpeed / Robot.maxMoveSpeed;
        float powerPointf = SelectedObject.Damage / Robot.maxDamage;

        UIShop.Instance.SetPointsLevel(hpPointf, UIShop.Instance.img_hpPoints, UIShop.Instance.sprite_hpPoint, UIShop.Instance.sprite_hpEmptyPoint);
        UIShop.Instance.SetPointsLevel(speedPointf, UIShop.Instance.img_speedPoints, UIShop.Instance.sprite_speedPoint, UIShop.Instance.sprite_speedEmptyPoint);
        UIShop.Instance.SetPointsLevel(powerPointf, UIShop.Instance.img_powerPoints, UIShop.Instance.sprite_powerPoint, UIShop.Instance.sprite_powerEmptyPoint);
    }

    public void NextObject()           //перейти к след роботу
    {
        if (SelectedObject == null) return;

        // On the last robot nothing changes, but the click still plays. A selection missing from
        // the list is not last, and GetNextObjectIndex then gives 0, so the view jumps to the
        // first robot.
        if (!LastObjectIndex())                 //не последний объект - можно идти дальше
        {
            int _index = GetNextObjectIndex();        //взять следующий объект
            Robot _robot = RobotsList.list[_index];
            SelectedObject = _robot;                //текущий объект

            UpdateSelectedObject();
        }

        SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_click);
    }

    public void PrevObject()       //предидущий робот
    {
        if (SelectedObject == null) return;

        // On the first robot nothing changes. A selection missing from the list is not first, and
        // GetPrevObjectIndex then gives 0.
        if (!FirstObjectIndex())         //не первый - можно двигаться назад
        {
            int _index = GetPrevObjectIndex();
            Robot _robot = RobotsList.list[_index];
            SelectedObject = _robot;                //текущий объект

            UpdateSelectedObject();
        }

        SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_click);
    }

    public void UpdatePlayerParameters()        //обновить параметры игрока
    {
        UIRobotAdvancedParameter[] robotAdvanced = UIShop.Instance.ui_robotAdvancedParams;

        for (int i = 0; i < robotAdvanced.Length; i++)
        {
            // UI slot i shows stat id i+1, so the panel order must match ids 1 to 4; slots with no
            // stat are skipped.
            int advID = i + 1;

            if (!PlayerData.Stats.ContainsKey(advID)) continue;

            UIRobotAdvancedParameter obj = robotAdvanced[i];
            StatBase stat = PlayerData.Stats[advID];
            Button btn = obj.btn_buy;

            // A stat at its maximum level gets a non-interactable cyan button.
            if (stat.CurLvl == stat.MaxLvl)
            {
                btn.interactable = false;       //максимальный уровень
                btn.targetGraphic.color = Color.cyan;
            }
            else if (NotHaveMoney(GetAdvancedStatPrice(stat.CurLvl + 1)))
            {
                // When money is short only the colour changes: the button stays clickable, and
                // OpenConfirmBuyStat then offers the rewarded video.
                btn.targetGraphic.color = btn.colors.disabledColor;      //недостаточно денег
            }
            else
            {
                btn.targetGraphic.color = btn.colors.normalColor;
            }

            obj.SetLevel(stat.CurLvl);
        }
    }

    public void UseRobot()
    {
        if (SelectedObject == null) return;

        PlayerData.SelectRobot(SelectedObject);
        // This matches UpdateSelectedObject, which also disables Use for the robot that is already
        // selected.
        UIShop.Instance.btn_use.interactable = false;

        SoundManager.PlayAtPoint(Camera.main.transform.position, SoundManager.Instance.sound_useRobot);
    }

    public void UpdateSelectedObject()     //обновление кнопок и информации включая модель
    {
        if (SelectedObject == null) return;

        Vector3 position = Camera.main.ScreenToWorldPoint(UIShop.Instance.img_robotBackground.transform.position);

        // The screen ratio is divided by a reference ratio and then scaled: below 1 it is squared
        // and multiplied by offsetFactor, otherwise multiplied by 1.01. At 1920x1080 the ratio is
        // about 0.99922, which gives about 1.0384. The result is printed here.
        float screenAspect = (float)Screen.width / (float)Screen.height / 1.7791667f;   //обработка разрешений показа
                float offset0 = 0f;
        if (screenAspect < 1)
        {
            offset0 = screenAspect * screenAspect * offsetFactor;
        }
        else
        {
            offset0 = screenAspect * 1.01f;
        }

        screenAspect = offset0;

        print("screen factor: " + screenAspect);


        //скрываем кнопки переключения по необходимости
        if (FirstObjectIndex()) UIShop.Instance.btn_prev.gameObject.SetActive(false);
        else UIShop.Instance.btn_prev.gameObject.SetActive(true);

        if (LastObjectIndex()) UIShop.Instance.btn_next.gameObject.SetActive(false);
        else UIShop.Instance.btn_next.gameObject.SetActive(true);

        //обновление кнопок робота
        if (AlreadyPurchased(SelectedObject.prefabID))
        {
            UIShop.Instance.btn_buy.gameObject.SetActive(false);
            UIShop.Instance.img_needBuy.gameObject.SetActive(false);

            if (SelectedObject == PlayerData.SelectedRobot)
            {
                UIShop.Instance.btn_use.interactable = false;
            }
            else
            {
                UIShop.Instance.btn_use.interactable = true;
            }

            UIShop.Instance.btn_use.gameObject.SetActive(true);
        }
        else
        {
            // Buy stays interactable even when the robot is unaffordable. The disabled colour only
            // signals the shortfall, and a click leads to the rewarded offer.
            Button btn = UIShop.Instance.btn_buy;

            btn.interactable = true;

            if (NotHaveMoney(SelectedObject.Price))
            {
                btn.targetGraphic.color = btn.colors.disabledColor;
            }
            else
            {
                btn.targetGraphic.color = btn.colors.normalColor;
            }
            UIShop.Instance.btn_use.gameObject.SetActive(false);
            UIShop.Instance.btn_buy.gameObject.SetActive(true);
            UIShop.Instance.img_needBuy.gameObject.SetActive(true);
        }

        UIShop.Instance.txt_robotName.text = SelectedObject.Name;
        UIShop.Instance.txt_robotPrice.text = "Price: " + SelectedObject.Price;
        UIShop.Instance.txt_robotDesc.text = SelectedObject.Desc;

        UpdateRobotStats();
        SpawnSelectedModel(SelectedObject.Model);        //спавн модели
    }

    public void SpawnSelectedModel(GameObject obj)   //спавн роботов для магазина
    {
        if (SelectedObjectModel != null)
        {
            Destroy(SelectedObjectModel);
        }

        // SelectedObject.obj is read right after SpawnModelObj as the new model to keep.
        SelectedObject.SpawnModelObj(ModelSpawnPoint);

        SelectedObjectModel = SelectedObject.obj;

        // SetParent keeps the world scale by default and so changes the local scale. Saving the
        // local scale and restoring it keeps the model's own local scale under the spawn point.
        Vector3 temp = SelectedObjectModel.transform.localScale;
        SelectedObjectModel.transform.SetParent(ModelSpawnPoint);
        SelectedObjectModel.transform.localScale = temp;
    }
}
