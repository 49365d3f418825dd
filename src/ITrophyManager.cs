/// <summary>
/// Trophy service contract: initialize it with scene data, then unlock, query and reset trophies by
/// definition.
/// </summary>
public interface ITrophyManager
{
   void Initialize(SceneDataSO sceneData);

   string GetUserName();
   void UnlockTrophy(TrophiesSO.TrophyDefinition id);

   bool IsTrophyUnlocked(TrophiesSO.TrophyDefinition id);

   void ResetTrophy (TrophiesSO.TrophyDefinition id);

   void ResetAllTrophies(bool trophiesToo = true);
}
