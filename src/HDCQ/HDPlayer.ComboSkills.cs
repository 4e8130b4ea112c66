/*
 * Raises combo skill grades with diamonds and combo skill levels with money.
 */
namespace HDCQ
{
    public partial class HDPlayer
    {
        public void PromoteComboSkillGS(int skillId, int type)
        {
            var grades = Data.playerServerData.comboGrades;
            // Only the next grade is accepted, and the cost scales with it: grade 3 costs three
            // times the 连携技升阶钻石 constant.
            if (type == grades.GetValueOrDefault(skillId) + 1 && Pay((int)ItemType.钻石, GameTables.Const("连携技升阶钻石") * type))
            {
                grades[skillId] = type;
            }
        }

        public async Task <bool> UpgrateComboSkill(int skillId)
        {
            return(LevelUp(Data.playerServerData.comboLevels, skillId, (int)ItemType.金钱, GameTables.Const("连携技升级金币")));
        }
    }
}
