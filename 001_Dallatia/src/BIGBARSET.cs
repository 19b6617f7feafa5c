/*
 * Mirrors a target's health and energy bars onto a shared HUD panel once per frame. When Target
 * and both source bars are set, it copies their ranges, colour, current values and smoothing, plus
 * the name and level from whichever enemy component the target carries. Otherwise, if OtherHealth
 * is set, it shows only a red health bar built from that Health's values. If neither source is
 * available, the whole panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class BIGBARSET : MonoBehaviour
{
	/// <summary>
	/// Takes priority over OtherHealth whenever it and both source bars are assigned.
	/// </summary>
	public GameObject Target;

	public GameObject ActiveHolder;

	public EnergyBar HealthBar;

	public EnergyBar EnergyBar;

	/// <summary>
	/// Source bars that are read every frame; HealthBar and EnergyBar are only display copies of
	/// these.
	/// </summary>
	public EnergyBar HealthBarMain;

	public EnergyBar EnergyBarMain;

	public Text Level;

	public Text Name;

	/// <summary>
	/// Fallback source, used only when the Target branch does not run; that branch clears it.
	/// </summary>
	public Health OtherHealth;

	private void Start()
	{
	}

	private void Update()
	{
		if (this.Target != null && this.HealthBarMain != null && this.EnergyBarMain != null)
		{
			// Because this is cleared, once Target is removed the panel hides rather than falling
			// back to an old OtherHealth.
			this.OtherHealth = null;
			this.ActiveHolder.SetActive(true);
			this.HealthBar.transform.gameObject.SetActive(true);
			this.EnergyBar.transform.gameObject.SetActive(true);
			this.HealthBar.valueMax = this.HealthBarMain.valueMax;
			this.EnergyBar.valueMax = this.EnergyBarMain.valueMax;
			this.HealthBar.transform.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().spriteBarColor = this.HealthBarMain.transform.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().spriteBarColor;
            this.HealthBar.valueMin = this.HealthBarMain.valueMin;
            this.EnergyBar.valueMin = this.EnergyBarMain.valueMin;
            this.HealthBar.valueCurrent = this.HealthBarMain.valueCurrent;
            // Name and level are written only for enemies that have a UIBar; a missing component
            // converts to false.
            if ((bool)this.Target.GetComponent<EnemyController>() && (bool)this.Target.GetComponent<EnemyController>().UIBar)
            {
                this.EnergyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChange = this.EnergyBarMain.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChange;
                this.EnergyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeSpeed = this.EnergyBarMain.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeSpeed;
                this.Name.text = this.Target.GetComponent<EnemyController>().EnemyName;
                this.Level.text = "LEVEL : " + this.Target.GetComponent<EnemyController>().MonsterLevel;
                // Bosses never get the suffix; an EliteId of 3 appends " (Elite Power :2)".
                if (this.Target.GetComponent<EnemyController>().IsElite && this.Target.GetComponent<EnemyController>().enemyType != EnemyController.EnemyType.Boss)
                {
                    // The append starts from the name set just above, so the suffix appears once
                    // instead of growing each frame.
                    Text text = this.Name;
                    text.text = text.text + " (Elite Power :" + (this.Target.GetComponent<EnemyController>().EliteId - 1) + ")";
                }
            }
            // Robots have no level; their UIBar is checked on the Health component, not on the AI.
            if ((bool)this.Target.GetComponent<RobotEnemyAi>() && (bool)this.Target.GetComponent<Health>().UIBar)
            {
                this.EnergyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChange = this.EnergyBarMain.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChange;
                this.EnergyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeSpeed = this.EnergyBarMain.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeSpeed;
                this.Name.text = this.Target.GetComponent<RobotEnemyAi>().EnemyName;
                this.Level.text = string.Empty;
            }
            // If a target carried several of these components, the later block overwrites the name
            // set by an earlier one.
            if ((bool)this.Target.GetComponent<DroneAi>() && (bool)this.Target.GetComponent<Health>().UIBar)
            {
                this.EnergyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChange = this.EnergyBarMain.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChange;
                this.EnergyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeSpeed = this.EnergyBarMain.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeSpeed;
                this.Name.text = this.Target.GetComponent<DroneAi>().EnemyName;
                this.Level.text = string.Empty;
            }
            this.EnergyBar.valueCurrent = this.EnergyBarMain.valueCurrent;
            this.EnergyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeSpeed = this.EnergyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().effectSmoothChangeSpeed;
        }
        else if (this.OtherHealth != null)
        {
            this.ActiveHolder.SetActive(true);
            this.HealthBar.transform.gameObject.SetActive(true);
            // Fixed red replaces whatever colour the Target branch last copied.
            this.HealthBar.transform.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().spriteBarColor = new Color(1f, 0f, 0f);
            this.EnergyBar.transform.gameObject.SetActive(false);
            // The cast truncates, so a health of 12.7 shows as 12.
            this.HealthBar.valueCurrent = (int)this.OtherHealth.CurHealth;
            this.HealthBar.valueMax = (int)this.OtherHealth.MaxHealth;
            this.EnergyBar.valueCurrent = 0;
            this.Name.text = string.Empty;
            this.Level.text = string.Empty;
        }
        else
        {
            // The bars are hidden as well as the holder, so the next branch that runs must switch
            // them back on.
            this.ActiveHolder.SetActive(false);
            this.HealthBar.transform.gameObject.SetActive(false);
            this.EnergyBar.transform.gameObject.SetActive(false);
        }
    }
}
