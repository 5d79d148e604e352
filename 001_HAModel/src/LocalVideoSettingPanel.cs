/*
 * Popup for editing a ViewModel.LocalVideoFormat, with a VR switch and a 3D switch that enables a
 * top-bottom or side-by-side choice. Init wires all four controls to this panel's click handlers
 * and sets the button labels. SetData binds a format, using a new one when given null, and hooks
 * its change callback so that edits are saved against the current userData. Each click updates the
 * format first and then refreshes only the affected section. Show reparents the panel and fades it
 * in; pointer exit fades it out and deactivates it when the fade ends, and Hide does the same at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalVideoSettingPanel : PointerHandlerComponentBase
{
    /// <summary>
    /// Never null after SetData. Clicks before SetData would reach a null format.
    /// </summary>
    private ViewModel.LocalVideoFormat data;

    private object userData;

    public GameObject Image360;

    public LocalVideoSetting3DButton SbsButton;
    public LocalVideoSetting3DButton TbButton;

    public LocalVideoSettingToggleSwitch ToggleSwitch3D;
    public LocalVideoSettingToggleSwitch ToggleSwitchVR;

    private const float tweenTime = 0.15f;

    private readonly Vector3 tweenScale = new Vector3(0.8f, 0.8f, 0.8f);

    private void UpdatePanel()
    {
        UpdateVRPanel();
        Update3DPanel();
    }

    /// <summary>
    /// When 3D is off, both layout buttons are disabled. Disabling also unselects them, so neither
    /// looks chosen.
    /// </summary>
    private void Update3DPanel()
    {
        if (data.Is3D())
        {
            ToggleSwitch3D.Select();
            TbButton.ToggleDisableEnable(true);
            SbsButton.ToggleDisableEnable(true);
            // In 3D, any format that is not top-bottom is shown as side-by-side.
            if (data.IsTB())
            {
                TbButton.Select();
                SbsButton.UnSelect();
            }
            else
            {
                TbButton.UnSelect();
                SbsButton.Select();
            }
        }
        else
        {
            ToggleSwitch3D.UnSelect();
            TbButton.ToggleDisableEnable(false);
            SbsButton.ToggleDisableEnable(false);
        }
    }

    private void UpdateVRPanel()
    {
        if (data.IsVR())
        {
            ToggleSwitchVR.Select();
            // Uses the same opaque and 30% alpha colours as the layout buttons.
            Image360.GetComponent<Text>().color = new Color(1, 0.4f, 0, 1);
        }
        else
        {
            ToggleSwitchVR.UnSelect();
            Image360.GetComponent<Text>().color = new Color(1, 0.4f, 0, 0.3f);
        }
    }

    /// <summary>
    /// Leaving the panel shrinks it to 0.8 and fades it to alpha 0. The GameObject is turned off
    /// only in the fade's end callback.
    /// </summary>
    protected override void OnExit()
    {
        transform.LocalScaleTo(tweenTime, tweenScale);
        transform.GetComponentInChildren<CanvasGroup>().AlphaTo(tweenTime, 0).SetOnEnd(OnExitTweenEnd);
    }

    private void OnExitTweenEnd()
    {
        transform.gameObject.SetActive(false);
    }

    private void OnClickLocalVideoSettingButton(LocalVideoSetting3DButton localVideoSetting3DButton)
    {
        // The clicked button has already selected itself. Here the format is set and the other
        // button is cleared; any button other than TbButton counts as side-by-side.
        if (localVideoSetting3DButton == TbButton)
        {
            data.SetTB();
            SbsButton.UnSelect();
        }
        else
        {
            data.SetSBS();
            TbButton.UnSelect();
        }
    }

    private void OnClickLocalVideoSettingToggleSwitch(LocalVideoSettingToggleSwitch localVideoSettingToggleSwitch)
    {
        if (localVideoSettingToggleSwitch == ToggleSwitchVR)
        {
            OnClickToggleSwitchVR();
        }
        else if (localVideoSettingToggleSwitch == ToggleSwitch3D)
        {
            OnClickToggleSwitch3D();
        }
    }

    private void OnClickToggleSwitch3D()
    {
        // The switch flips IsSelected before calling this handler, so the value here is the new
        // state. Turning 3D on always resets the layout to side-by-side.
        if (ToggleSwitch3D.IsSelected)
        {
            data.Set3D();
            data.SetSBS();
        }
        else
        {
            data.Set2D();
        }
        Update3DPanel();
    }

    private void OnClickToggleSwitchVR()
    {
        if (ToggleSwitchVR.IsSelected)
        {
            // Turning VR on also sets the 360 variant.
            data.SetVR();
            data.Set360VR();
        }
        else
        {
            data.SetNormal();
        }
        UpdateVRPanel();
    }

    private void OnDataChange(ViewModel.LocalVideoFormat data)
    {
        // Saves under the userData from the most recent SetData.
        Tools.SaveLocalVideoFormat(userData, data);
    }

    public override void Init()
    {
        SbsButton.Init(OnClickLocalVideoSettingButton);
        SbsButton.GetComponentInChildren<Text>().text = StringResource.Get("LeftRight");

        TbButton.Init(OnClickLocalVideoSettingButton);
        TbButton.GetComponentInChildren<Text>().text = StringResource.Get("UpDown");

        ToggleSwitch3D.Init(OnClickLocalVideoSettingToggleSwitch);
        ToggleSwitchVR.Init(OnClickLocalVideoSettingToggleSwitch);
    }

    public void SetData(ViewModel.LocalVideoFormat data, object userData)
    {
        if (data != null)
        {
            this.data = data;
        }
        else
        {
            this.data = new ViewModel.LocalVideoFormat();
        }
        // Hooked after the null check, so a freshly created default format is saved too.
        this.data.OnDataChangeHandler = OnDataChange;
        this.userData = userData;
        UpdatePanel();
    }

    public void Show(Transform parent)
    {
        transform.gameObject.SetActive(true);
        // Reparenting comes first because the local angles and scale set next are relative to the
        // new parent.
        transform.SetParent(parent);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = tweenScale;
        transform.LocalScaleTo(tweenTime, Vector3.one);
        transform.GetComponentInChildren<CanvasGroup>().AlphaTo(tweenTime, 1);
    }

    public void Hide()
    {
        // Resets to the same start scale and alpha that Show expects before it tweens to full
        // size.
        transform.localScale = tweenScale;
        transform.GetComponentInChildren<CanvasGroup>().alpha = 0;
        transform.gameObject.SetActive(false);
    }
}
