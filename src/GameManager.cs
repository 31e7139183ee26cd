using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the level: start, clock, enemies left, complete and fail, locks and access codes, tips,
/// the detection bar, the player's health and armor, patrol points, and the HUD's actions.
/// EnemyCommonBehaviour calls EnemyKilled once when an enemy dies; the last one completes the level.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public UIManager uiManager;
    public PlayerCharacter playerCharacter;
    public FPSPlayer Player;
    public Player_Controller playerInputControl;
    public FurtherLevelHandler level;
    public int levelNo;
    public int passCode;
    /// <summary>
    /// The current lock's object, kept by LockRef; the door the player turns to at a "DoorOpen" lock.
    /// </summary>
    public GameObject Lk, lockToLookAt;
    public int MediKits;
    public bool FirstEnemy;
    public bool areWeaponsActive;

    public float playerHealth = 100f, armor;
    public List<Transform> patrolPoints;
    List<Transform> assignedPoints = new List<Transform>();

    bool isGameStarted, isGameOver;
    float elapsedTime;
    int enemiesKilled;

    void Awake()
    {
        Instance = this;
        // The keypad's code for this run: four digits, 1000 to 9999.
        passCode = Random.Range(1000, 10000);
    }

    void Start()
    {
        ShowHealth();
    }

    void Update()
    {
        // The damage image fades back to clear after each hit's flash.
        uiManager.playerDamageImage.color = Color.Lerp(uiManager.playerDamageImage.color, Color.clear,
            uiManager.damageImageFlashSpeed * Time.deltaTime);
        if (isGameStarted && !isGameOver)
        {
            elapsedTime += Time.deltaTime;
            uiManager.DisplayElapsedTime((int)elapsedTime / 60, (int)elapsedTime % 60);
        }
    }

    public void StartGame()
    {
        uiManager.startingDetailsPanel.SetActive(false);
        uiManager.mainPanel.SetActive(true);
        uiManager.miniMapPanel.SetActive(true);
        ShowRemainingEnemies();
        isGameStarted = true;
    }

    public void EnemyKilled()
    {
        enemiesKilled++;
        if (ShowRemainingEnemies() == 0 && !isGameOver)
        {
            isGameOver = true;
            StartCoroutine(uiManager.ShowLevelCompleteUI());
        }
    }

    /// <summary>
    /// The enemies still alive, a guard that came later (a camera's) included, out of all the level
    /// has had; answers how many are left.
    /// </summary>
    int ShowRemainingEnemies()
    {
        int left = 0;
        foreach (EnemyCommonBehaviour enemy in FindObjectsOfType<EnemyCommonBehaviour>())
        {
            if (!enemy.Death_Chk)
            {
                left++;
            }
        }
        uiManager.SetRemainingEnemyText(left, enemiesKilled + left);
        return left;
    }

    /// <summary>
    /// Only the first end of a level counts: a fail after it is complete, or a second fail, does
    /// nothing.
    /// </summary>
    public void LevelFail(string message)
    {
        if (!isGameOver)
        {
            isGameOver = true;
            StartCoroutine(uiManager.ShowLevelFailUI(message));
        }
    }

    /// <summary>
    /// The HUD's main panel is away while a lock is being opened (LockSituation) and once the level
    /// has ended.
    /// </summary>
    public bool CheckForLockSituation()
    {
        return !playerCharacter.PlayerDead && !playerCharacter.IsPlayerOpeningDoor &&
            uiManager.mainPanel.activeSelf;
    }

    public void OpenRelevantLockedObject(bool isLocked)
    {
        if (Lk)
        {
            Lk.SetActive(isLocked);
        }
    }

    public void GetAccessCodes()
    {
        string code = passCode.ToString();
        for (int i = 0; i < uiManager.passCodesText.Length; i++)
        {
            uiManager.passCodesText[i].text = code[i].ToString();
        }
        uiManager.codesFoundMsg.text = "ACCESS CODE FOUND : " + code;
        uiManager.codesFoundMsg.gameObject.SetActive(true);
    }

    public void ShowCurrentTip()
    {
        level.levelGuide.ShowLevelTip(level.tipIndex, uiManager.levelTipsText);
    }

    public void EraseTutorial()
    {
        level.levelGuide.EraseText(level.tipIndex, uiManager.levelTipsText);
    }

    /// <summary>
    /// Every enemy that sees the player fills the one bar, and drains it when it does not; true once
    /// it is full.
    /// </summary>
    public bool ShowPlayerDetectedBar(float amount, bool isIncreasing)
    {
        uiManager.playerDetectedImage.fillAmount += isIncreasing ? amount : -amount;
        return uiManager.playerDetectedImage.fillAmount >= 1f;
    }

    public void ReceiveDamage(float damage)
    {
        if (playerCharacter.PlayerDead)
        {
            return;
        }
        // Armor takes the hit first; only the rest reaches health.
        float armorDamage = Mathf.Min(armor, damage);
        armor -= armorDamage;
        playerHealth = Mathf.Max(playerHealth - (damage - armorDamage), 0f);
        uiManager.playerDamageImage.color = uiManager.flashSpeedColor;
        ShowHealth();
        if (playerHealth <= 0f)
        {
            playerCharacter.PlayerDead = true;
            LevelFail("YOU ARE DEAD");
        }
    }

    public void IncreasePlayerHealth(int value)
    {
        playerHealth = Mathf.Min(playerHealth + value, 100f);
        ShowHealth();
    }

    public void AddMediKitHealth()
    {
        MediKits--;
        IncreasePlayerHealth(100);
    }

    public void AddArmor()
    {
        armor = 100f;
        uiManager.ChangeBtnState("ArmorBtn", false);
        ShowHealth();
    }

    /// <summary>
    /// The less-health button, which uses a medikit or offers a video, shows below half health.
    /// </summary>
    void ShowHealth()
    {
        uiManager.healthText.text = playerHealth.ToString("0");
        uiManager.armorValueText.text = armor.ToString("0");
        uiManager.ChangeBtnState("Armor", armor > 0f);
        uiManager.ChangeBtnState("HealthBtn", playerHealth < 50f);
    }

    /// <summary>
    /// A free patrol point away from the asker, so a walker that has just freed its point moves on;
    /// null when none is free.
    /// </summary>
    public Transform AssignPoint(Transform asker)
    {
        List<Transform> freePoints = patrolPoints.FindAll(p => !assignedPoints.Contains(p) &&
            Vector3.Distance(p.position, asker.position) > 0.5f);
        if (freePoints.Count == 0)
        {
            return null;
        }
        Transform point = freePoints[Random.Range(0, freePoints.Count)];
        assignedPoints.Add(point);
        return point;
    }

    public void FreeAssignPoint(Transform point)
    {
        assignedPoints.Remove(point);
    }

    #region HUD actions

    [Header("Player actions")]
    public GameObject bulletPrefab;
    public GameObject rockPrefab;
    // One muzzle per weapon, in the order of the HUD's weapon icons.
    public GameObject[] weapons;
    public Transform[] muzzles;
    public BoxCollider[] playerHands;
    public Camera_Follow cameraFollow;
    public Camera playerCamera;
    public float fireRate = 0.15f, normalFieldOfView = 60f, zoomFieldOfView = 30f;
    public int magazineSize = 30;
    public float throwDistance = 6f, grenadeRadius = 4f, earshotRadius = 10f;
    int currentWeapon, bulletsFired;

    public void ActivateFirstWeapon()
    {
        SelectWeapon(0);
    }

    void SelectWeapon(int index)
    {
        currentWeapon = index;
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].SetActive(i == index);
        }
        uiManager.ChangeWeaponIcon(index);
    }

    /// <summary>
    /// Held: a bullet leaves the current weapon's muzzle every fireRate seconds until released or
    /// the magazine is empty.
    /// </summary>
    public void Fire(bool isHold)
    {
        Player.GetComponent<Animator>().SetBool("Fire", isHold);
        if (isHold)
        {
            InvokeRepeating("ShootBullet", 0f, fireRate);
        }
        else
        {
            CancelInvoke("ShootBullet");
        }
    }

    void ShootBullet()
    {
        if (bulletsFired < magazineSize)
        {
            bulletsFired++;
            GameObject bullet = Instantiate(bulletPrefab, muzzles[currentWeapon].position,
                muzzles[currentWeapon].rotation);
            // The weapons run Pistol, Rifle, SMG, as BulletType's first three do.
            bullet.GetComponent<Bullet_Move>().BT = (Bullet_Move.BulletType)currentWeapon;
        }
    }

    public void ReloadWeapon()
    {
        Player.GetComponent<Animator>().SetTrigger("Reload");
        bulletsFired = 0;
    }

    public void SelectNextWeapon(bool isTrue)
    {
        if (isTrue)
        {
            SelectWeapon((currentWeapon + 1) % weapons.Length);
        }
    }

    public void SelectPrevWeapon(bool isTrue)
    {
        if (isTrue)
        {
            SelectWeapon((currentWeapon + weapons.Length - 1) % weapons.Length);
        }
    }

    public void Zoom()
    {
        playerCamera.fieldOfView =
            playerCamera.fieldOfView == zoomFieldOfView ? normalFieldOfView : zoomFieldOfView;
    }

    /// <summary>
    /// The grenade lands throwDistance ahead of the player and kills the enemies within grenadeRadius.
    /// </summary>
    public void ThrowGrenade(bool hold)
    {
        if (hold)
        {
            Player.GetComponent<Animator>().SetTrigger("ThrowGrenade");
            Vector3 blast = Player.transform.position + Player.transform.forward * throwDistance;
            foreach (Enemy_Behaviour enemy in FindObjectsOfType<Enemy_Behaviour>())
            {
                if (!enemy.Death_Chk &&
                    Vector3.Distance(enemy.transform.position, blast) <= grenadeRadius)
                {
                    enemy.Enemy_Heatlh(100f, "Grenade");
                }
            }
        }
    }

    /// <summary>
    /// The hands hit (Enemy_Behaviour's "mixamorig:RightHand"/"mixamorig:LeftHand" contacts) only
    /// while the punch button is held.
    /// </summary>
    public void PunchFunctionality(bool isEnable)
    {
        if (isEnable)
        {
            Player.GetComponent<Animator>().SetTrigger("Punch");
        }
        foreach (BoxCollider hand in playerHands)
        {
            hand.enabled = isEnable;
        }
    }

    public void Run(bool isHold)
    {
        playerInputControl.running = isHold;
        Player.GetComponent<Animator>().SetBool("Run", isHold);
    }

    public void OnCrouchButtonClick(bool isEnable)
    {
        Player.GetComponent<Animator>().SetBool("Crouch", isEnable);
    }

    /// <summary>
    /// In cover the joystick gives way to the cover controls and the camera moves to its cover
    /// position; Camera_Follow brings it back once In_Cover is cleared.
    /// </summary>
    public void TakeCover(bool isEnable)
    {
        Player_BehaviourController behaviour = Player.GetComponent<Player_BehaviourController>();
        if (behaviour.In_Cover == isEnable)
        {
            return;
        }
        behaviour.In_Cover = isEnable;
        Player.GetComponent<Animator>().SetBool("TakeCover", isEnable);
        uiManager.ChangeBtnState("CoverControls", isEnable);
        uiManager.ChangeBtnState("JoyStick", !isEnable);
        if (isEnable)
        {
            cameraFollow.Change_CamPos();
        }
    }

    public void SneakLeft(bool isEnable)
    {
        Sneak("SneakLeft", -1f, isEnable);
    }

    public void SneakRight(bool isEnable)
    {
        Sneak("SneakRight", 1f, isEnable);
    }

    /// <summary>
    /// While held the player walks sideways along the cover.
    /// </summary>
    void Sneak(string side, float direction, bool isEnable)
    {
        Player_BehaviourController behaviour = Player.GetComponent<Player_BehaviourController>();
        if (isEnable)
        {
            behaviour.Btn_PressedChk = true;
            Player.GetComponent<Animator>().SetBool(side, true);
            playerInputControl.moveX = direction;
        }
        else
        {
            behaviour.PlayerBehaviour_OnBtnReleased();
        }
    }

    public void CallEnemy()
    {
        Player.GetComponent<Animator>().SetTrigger("Call");
        CallEnemiesInEarshot(Player.gameObject);
    }

    public void ThrowRockFunction()
    {
        Player.GetComponent<Animator>().SetTrigger("ThrowRock");
        Vector3 landing = Player.transform.position + Player.transform.forward * throwDistance;
        CallEnemiesInEarshot(Instantiate(rockPrefab, landing, Quaternion.identity));
    }

    void CallEnemiesInEarshot(GameObject noise)
    {
        foreach (Enemy_Behaviour enemy in FindObjectsOfType<Enemy_Behaviour>())
        {
            if (!enemy.Death_Chk &&
                Vector3.Distance(enemy.transform.position, noise.transform.position) <= earshotRadius)
            {
                enemy.Enemy_Called(noise);
            }
        }
    }

    /// <summary>
    /// The enemy in reach is held by the player until its grab clip's Grab_Fall event drops it and
    /// it dies.
    /// </summary>
    public void TakeDownFromBehind()
    {
        Enemy_Behaviour enemy = playerCharacter.NearestEnemy(playerCharacter.reach);
        if (enemy)
        {
            enemy.enemyGrabbedFromBehind = true;
            enemy.EnemyNav.enabled = false;
            enemy.transform.parent = Player.transform;
            enemy.EnemyGrabbedFromBehind();
            Player.GetComponent<Player_BehaviourController>().Btn_PressedChk = true;
            Player.GetComponent<Animator>().SetTrigger("TakeDown");
        }
    }

    /// <summary>
    /// The enemy in reach, its eyes shut, turns to the player, plays its takedown and dies 1.5 s
    /// later, as a grab does.
    /// </summary>
    public void StealthAssassination()
    {
        Enemy_Behaviour enemy = playerCharacter.NearestEnemy(playerCharacter.reach);
        if (enemy)
        {
            enemy.stealthScenario = true;
            enemy.EnemyNav.enabled = false;
            enemy.FC.SetActive(false);
            enemy.Enemy_E.SetActive(false);
            enemy.StealthTakeDown();
            enemy.Invoke("Destroy_Assinated", 1.5f);
            Player.GetComponent<Animator>().SetTrigger("StealthAttack");
        }
    }

    #endregion
}
