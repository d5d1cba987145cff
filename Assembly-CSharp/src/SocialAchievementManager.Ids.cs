// The achievement ids each platform's console gives, in SocialAchievement order.
public partial class SocialAchievementManager
{
	/// <summary>
	/// IDs for the GPGS console: one level achievement, nine character skins and two arrow skins,
	/// twelve in all.
	/// </summary>
	const string GPGSIdAchievement_Level_30 = "achievement_level_30";
	/// <summary>
	/// Each skin achievement is named after its skin. The same order repeats exactly in the Game
	/// Center list below.
	/// </summary>
	const string GPGSIdAchievement_Skin_FatZombie = "achievement_skin_fatzombie";
	const string GPGSIdAchievement_Skin_Basketball = "achievement_skin_basketball";
	const string GPGSIdAchievement_Skin_Boardrider = "achievement_skin_boardrider";
	const string GPGSIdAchievement_Skin_MedicalTeacher = "achievement_skin_medicalteacher";
	const string GPGSIdAchievement_Skin_MedicZombie = "achievement_skin_mediczombie";
	const string GPGSIdAchievement_Skin_NoEyesZombie = "achievement_skin_noeyeszombie";
	const string GPGSIdAchievement_Skin_SchoolMeal = "achievement_skin_schoolmeal";
	const string GPGSIdAchievement_Skin_KoreanPlay = "achievement_skin_koreanplay";
	const string GPGSIdAchievement_Skin_MeatZombie = "achievement_skin_meatzombie";
	/// <summary>
	/// The two arrow-skin achievements come last in both lists.
	/// </summary>
	const string GPGSIdAchievement_Arrow_Skin_Fire = "achievement_arrow_skin_fire";
	const string GPGSIdAchievement_Arrow_Skin_Ice = "achievement_arrow_skin_ice";

	/// <summary>
	/// One Game Center ID for each GPGS constant above, with the same suffix and in the same order.
	/// The value starts with gc_ where the GPGS value starts with achievement_. Keep both lists in
	/// step when adding an achievement.
	/// </summary>
	const string GameCenterAchievement_Level_30 = "gc_level_30";
	const string GameCenterAchievement_Skin_FatZombie = "gc_skin_fatzombie";
	const string GameCenterAchievement_Skin_Basketball = "gc_skin_basketball";
	const string GameCenterAchievement_Skin_Boardrider = "gc_skin_boardrider";
	const string GameCenterAchievement_Skin_MedicalTeacher = "gc_skin_medicalteacher";
	const string GameCenterAchievement_Skin_MedicZombie = "gc_skin_mediczombie";
	const string GameCenterAchievement_Skin_NoEyesZombie = "gc_skin_noeyeszombie";
	const string GameCenterAchievement_Skin_SchoolMeal = "gc_skin_schoolmeal";
	const string GameCenterAchievement_Skin_KoreanPlay = "gc_skin_koreanplay";
	const string GameCenterAchievement_Skin_MeatZombie = "gc_skin_meatzombie";
	/// <summary>
	/// Pairs with GPGSIdAchievement_Arrow_Skin_Fire, as the ice ID below pairs with its GPGS
	/// counterpart.
	/// </summary>
	const string GameCenterAchievement_Arrow_Skin_Fire = "gc_arrow_skin_fire";
	const string GameCenterAchievement_Arrow_Skin_Ice = "gc_arrow_skin_ice";
}
