/*
 * Central access point for the hero, enemy, fireball and chest actors and the currency icons. It
 * forwards idle and animation requests to the actor controllers and reports their positions. The
 * first instance to wake becomes the static Instance. Enemy sprite choice and icon positions come
 * from ViewModel.Instance, so that object must exist first.
 */
using DG.Tweening;
using UnityEngine;


public class ViewMgr : MonoBehaviour
{
    /// <summary>
    /// Stays null until the first Awake runs, so anything reading Instance earlier gets null.
    /// </summary>
    static ViewMgr instance = null;

    [Header("Sprites")]
    public Transform enemySpr;
    public Transform chestSpr;

    [Header("Canvases")]
    public RectTransform uiCanvas;

    [Header("Icons")]
    public RectTransform coinIcon;
    public RectTransform redStoneIcon;
    public RectTransform blueStoneIcon;

    public EnemyObjCtrl enemyObj;
    public ActorObjCtrl heroObj;
    public ActorObjCtrl fireBallObj;
    public ActorObjCtrl chestObj;

    [Header("TMPs")]
    public TMPro.TextMeshProUGUI slotBtnTMP;
    public TMPro.TextMeshProUGUI hireBtnTMP;

    public static ViewMgr Instance { get { return instance; } }

    //===============================
    // Builtin Methods
    //===============================
    private void Awake()
    {
        // Later copies destroy their whole GameObject, not only this component, so other
        // components on that object go with it.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void startHeroIdle()
    {
        heroObj.startIdle();
    }

    public void startEnemyIdle(bool isBoss = false)
    {
        enemyObj.setEnemySprite(ViewModel.Instance.getRandomEnemyIndex());
        // Scales enemySpr, not enemyObj. A boss is drawn at twice the size, and a normal enemy is
        // set back to one, so a boss's scale does not carry over.
        enemySpr.transform.localScale = (isBoss ? Vector3.one * 2f : Vector3.one);
        enemyObj.showSpr();
        enemyObj.startIdle();
    }

    public Vector3 getHeroPos(bool isLocal = true)
    {
        // When isLocal is true this returns localPosition, which is relative to the parent;
        // otherwise it returns the world position.
        if (isLocal)
        {
            return heroObj.transform.localPosition;
        }

        return heroObj.transform.position;
    }

    public Vector3 getEnemyPos(bool isLocal = true)
    {
        if (isLocal)
        {
            return enemyObj.transform.localPosition;
        }

        return enemyObj.transform.position;
    }

    public Vector3 getChestPos(bool isLocal = true)
    {
        if (isLocal)
        {
            // The chest position is read from chestSpr, not from chestObj.
            return chestSpr.localPosition;
        }

        return chestSpr.position;
    }

    public Vector3 getCoinPos()
    {
        return ViewModel.Instance.tGetPosFromCameraUGUI(uiCanvas, coinIcon);
    }

    public Vector3 getRedStonePos()
    {
        return ViewModel.Instance.tGetPosFromCameraUGUI(uiCanvas, redStoneIcon);
    }

    public Vector3 getBlueStonePos()
    {
        return ViewModel.Instance.tGetPosFromCameraUGUI(uiCanvas, blueStoneIcon);
    }

    public void animPlayer(ActorObjCtrl.AnimType aType = ActorObjCtrl.AnimType.attack)
    {
        heroObj.startAnim(aType);
    }

    public void animEnemy(EnemyObjCtrl.AnimType aType = EnemyObjCtrl.AnimType.attack)
    {
        enemyObj.startAnim(aType);
    }

    public void animFireBall()
    {
        fireBallObj.startAnim(ActorObjCtrl.AnimType.attack);
    }

    public void animChest()
    {
        chestObj.startAnim(ActorObjCtrl.AnimType.attack);
    }
}
