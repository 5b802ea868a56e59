using MVVMUtils;
using ModestTree.Zenject;
using UnityEngine;

/// <summary>
/// Holds one skill of a panel and takes the player's input for it at its anchor (a HUD object with a
/// UIButton, on it or below it, shown or not yet). A click on the button arms the slot (and disarms
/// the panel's other slots) and the next touch gives the target point in the world; a skill that
/// needs no target is used at once. A locked slot ignores input.
/// </summary>
public class SkillSlot : MonoBehaviour, IModelView
{
    #region fields
    [Inject]
    Transform anchor;

    UIButton button;
    UIProgressBar bar;
    bool armed;
    bool _locked;
    #endregion fields

    #region api
    public IModel model
    {
        get { return skillSlotModel; }
        set { skillSlotModel = (SkillSlotModel)value; }
    }

    public SkillSlotModel skillSlotModel { get; private set; }

    public Skill skill { get; private set; }

    public bool locked
    {
        get { return _locked; }
        set
        {
            _locked = value;
            if (_locked)
                armed = false;
        }
    }

    public void setSkill(Skill skill)
    {
        this.skill = skill;
        skill.power = skillSlotModel.power;
    }

    /// <summary>
    /// Uses the slot's skill on a world point (the AI's way in); false if there is no ready skill.
    /// </summary>
    public bool useSkill(Vector3 target)
    {
        armed = false;
        return skill != null && skill.Use(target);
    }
    #endregion api

    #region implementation
    void Start()
    {
        if (anchor == null)
            return;
        button = anchor.GetComponent<UIButton>();
        if (button == null)
            button = anchor.GetComponentInChildren<UIButton>(true);
        bar = anchor.GetComponentInChildren<UIProgressBar>(true);
        if (button != null)
            button.onClick.Add(new EventDelegate(onButtonClick));
    }

    void onButtonClick()
    {
        if (locked || skill == null || !skill.isReady)
            return;
        if (skill.needsTarget)
        {
            foreach (SkillSlot other in transform.parent.GetComponentsInChildren<SkillSlot>())
                other.armed = false;
            armed = true;
        }
        else
            useSkill(skill.transform.position);
    }

    void Update()
    {
        if (bar != null && skill != null)
            bar.value = skill.readyProgress;

        if (!armed || locked)
            return;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase != TouchPhase.Began)
                continue;
            Vector3 target = Camera.main.ScreenToWorldPoint(touch.position);
            target.z = 0;
            useSkill(target);
            return;
        }
    }
    #endregion implementation
}
