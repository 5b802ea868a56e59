/*
 * Spawns an unparented effect at this object's position whenever the sibling BumpAndBuffSkill
 * starts being used, mirrored horizontally when the skill is at x ≤ 0.
 */
using UnityEngine;

public class BumpAndBuffFxComponent : MonoBehaviour
{
    [SerializeField]
    Transform fxPrefab;

    BumpAndBuffSkill skill;

    void Awake()
    {
        skill = GetComponent<BumpAndBuffSkill>();
        
        if (skill != null)
        {
            skill.UsingStartedEvent += OnUsing;
        }
    }

    void OnUsing(Skill sender)
    {
        Transform fx = Instantiate(fxPrefab);
        fx.transform.position = transform.position;
        fx.parent = null;
        fx.localScale = skill.transform.position.x > 0 ? new Vector3(1, 1, 1) : new Vector3(-1, 1, 1);
    }
}
