/// <summary>
/// Tracks skill, lowering it by 3 per death and raising it by 0.5 per checkpoint, clamped to [-2,
/// 5] or held at 5 in expert mode, and passes World a difficulty factor from 0.65 to 1.5.
/// </summary>
public class SkillMeter {
	
	const float SKILL_INC = 0.5f;
	const float SKILL_DEC = -3.0f;
	const int MIN_SKILL = -2;
	const int MAX_SKILL = 5;
	const int START_SKILL = 0;
	const float NEGATIVE_DIFFICULTY = 0.35f;
	const float POSITIVE_DIFFICULTY = 0.5f;
	
	
	private int minSkill;
	private int maxSkill;
	private float skill;
	
	public void Init() {
		if (UserSettings.I.expert) {
			minSkill = MAX_SKILL;
			skill = MAX_SKILL;	
		}
		else {
			minSkill = MIN_SKILL;
			skill = START_SKILL;
		}
		maxSkill = MAX_SKILL;
		
		SetSkillOnWorld();
	}
		
	public void NotifyOfDeath() {
		skill += SKILL_DEC;
		if (skill < minSkill) {skill = minSkill;}
		SetSkillOnWorld();
	}
	
	public void NotifyOfCheckpoint() {		
		skill += SKILL_INC;
		if (skill > maxSkill) {skill = maxSkill;}
		SetSkillOnWorld();
	}
	
	private void SetSkillOnWorld() {
		float f;
		if (skill <= 0) {
			// Negative skill scales toward 0.65, e.g. -1 gives 1 - 0.5 * 0.35 = 0.825, while 0
			// gives exactly 1.
			f = skill / minSkill;
			f = 1.0f - (f * NEGATIVE_DIFFICULTY);
		}
		else {
			f = skill / maxSkill;
			f = 1.0f + (f * POSITIVE_DIFFICULTY);
		}
		World.SetDifficultyTo(f);		
	}
}
