using UnityEngine;

/// <summary>
/// 复选框
/// </summary>
public class CheckBoxCom : ComponentBase
{
    /// <summary>
    /// 对钩图片
    /// </summary>
    [SerializeField]
    private GameObject checkImg;

    /// <summary>
    /// 选择状态
    /// </summary>
    private bool isSelect = false;

    protected override void Awake()
    {
        base.Awake();

        this.checkImg.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Disabling the box always clears its tick, so it is unticked when shown again.
        DeSelect();
    }

    /// <summary>
    /// select
    /// </summary>
    public void Select()
    {
        this.isSelect = true;
        this.checkImg.SetActive(this.isSelect);
    }


    /// <summary>
    /// cancel
    /// </summary>
    public void DeSelect()
    {
        this.isSelect = false;
        this.checkImg.SetActive(this.isSelect);
    }

    /// <summary>
    /// reset materail and text color
    /// </summary>
    public void Reset()
    {
        DeSelect();
    }
}
