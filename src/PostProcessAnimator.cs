using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessAnimator : AGameComponent
{
    public PostProcessVolume ppfx;

    protected Vector2 minShake = new Vector2(0, 0.5f);
    protected Vector2 maxShake = new Vector2(0.5f, 1);
    protected bool shakeUp = true;
    protected GameObject vignetteTarget;
    protected float lastPanicVal;
    protected float lastPanicSpeed;

    private Camera m_cam; 
    public override void OnStart()
    {
        // The camera is looked up once here, so a player camera swapped later keeps driving the
        // vignette from this one.
        m_cam = PlayerManager.Instance.PlayerCamera.GetComponent<Camera>();
    }
    public override void OnUnregister()
    {
    }

    public override void OnUpdate(float dt)
    {
        //Ordinarily this would be not perfect because the panic value is updated before we update the camera
        //but the damage the enemy does will be clamped by the main mask panic
        var panic = PlayerManager.Instance.GetPanicVal();
        float panicPos = panic - lastPanicVal;
        lastPanicVal = panic;
        //Clamp out the small rounding errors and any drops
        if (panicPos < .001f) panicPos = 0;
        lastPanicSpeed = panicPos / dt;
        // Panic rising 10 per second gives 2 here, so the shake lerps at dt * 4.
        float speedVisualVal = lastPanicSpeed / 5;


        //Shake Beat
        float shakePosMin = Random.Range(minShake.x, minShake.y);
        // Both targets are re-rolled every frame: min in 0 to 0.5, max in 0.5 to 1.
        float shakePosMax = Random.Range(maxShake.x, maxShake.y);

        var aberrationSetting = ppfx.profile.GetSetting<ChromaticAberration>();
        var colorSetting = ppfx.profile.GetSetting<ColorGrading>();
        var enemy = EnemyManager.Instance.GetClosestEnemyToPointAndOnScreen(PlayerManager.Instance.transform.position);
        //Shake only on-screen enemies
        if (enemy)
        {
            if(shakeUp)
            {
                aberrationSetting.intensity.value = Mathf.Lerp(aberrationSetting.intensity.value, shakePosMax, dt * speedVisualVal * 2);
                // Lerp never passes its target, so this flips only when a new roll lands below the
                // current intensity.
                if(aberrationSetting.intensity.value > shakePosMax) { shakeUp = !shakeUp; }
            }
            else
            {
                aberrationSetting.intensity.value = Mathf.Lerp(aberrationSetting.intensity.value, shakePosMin, dt * speedVisualVal * 2);
                // Likewise, this flips only when a new roll lands above the current intensity.
                if (aberrationSetting.intensity.value < shakePosMin) { shakeUp = !shakeUp; }
            }
            //Freak out red when enemy on screen
            colorSetting.temperature.value = Mathf.Lerp(colorSetting.temperature.value, -40, dt / 2);
        }
        else
        {
            colorSetting.temperature.value = Mathf.Lerp(colorSetting.temperature.value, 10, dt / 2);
            aberrationSetting.intensity.value = Mathf.Lerp(aberrationSetting.intensity.value, 0, dt * 2);
        } 
        
        //Focus vignette to the priority target
        var vignetteSetting = ppfx.profile.GetSetting<Vignette>();
        //Find World Pos of the closest on-screen enemy if there is one, if not, default
        //to the player
        var priorityTargetPos = Vector3.zero;
        if (enemy) priorityTargetPos = enemy.transform.position;
        else priorityTargetPos = PlayerManager.Instance.transform.position;
        // Viewport space runs 0 to 1 across the screen; z is dropped when lerped as a Vector2.
        Vector3 vignVector = m_cam.WorldToViewportPoint(priorityTargetPos);
        vignetteSetting.center.value = Vector2.Lerp(vignetteSetting.center.value, vignVector, dt);
        //Vignette strength to the panic level
        vignetteSetting.intensity.value = Mathf.Lerp(vignetteSetting.intensity.value, Mathf.Max(0.15f,panic / 140), dt / 2);
    }
}
