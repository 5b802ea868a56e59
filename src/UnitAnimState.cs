using UnityEngine;

/// <summary>
/// Описывает анимационное состояние юнита. 
/// Должен находиться на корневом узле графа состояний (Base Layer).
/// </summary>
public class UnitAnimState : StateMachineBehaviour
{
    #region Fields

    /// <summary>
    /// Приоритет текущего анимационного состояния.
    /// Чем выше значение - тем выше приоритет
    /// </summary>
    [SerializeField]
    private int priority;

    #endregion

    #region Public methods

    /// <summary>
    /// Передаёт приоритет состояния в параметр аниматора
    /// при входе в состояние
    /// </summary>
    public override void OnStateEnter(Animator animator, 
        AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        // Overwrites the parameter instead of comparing, so it holds the priority of the most
        // recently entered state.
        animator.SetInteger("priority", priority);
    }

    #endregion
}
