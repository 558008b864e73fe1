/// <summary>
/// 游戏结算界面中，统计数据管理
/// </summary>
public class DanceStatisManager : CollectionSingleton<DanceStatisManager, DanceStatisManager.StatisInformation, byte> {
    /// <summary>
    /// 用于存放数据用的结构体
    /// </summary>
    public class StatisInformation {
        /// <summary>
        /// 名次
        /// </summary>
        public byte rank;
        /// <summary>
        /// 角色昵称
        /// </summary>
        public string nickname;
        /// <summary>
        /// 角色的额外昵称（此昵称带有两个名字，一般用于组合状态下）
        /// </summary>
        public string nickname2;
        /// <summary>
        /// 角色的头像
        /// </summary>
        public string head;
        /// <summary>
        /// Avatar of the second role sharing this rank, set together with nickname2 by DanceStatis.
        /// </summary>
        public string head2;
        /// <summary>
        /// 舞蹈评分
        /// </summary>
        public byte grade;
        /// <summary>
        /// 达成Combo数
        /// </summary>
        public int combo;
        /// <summary>
        /// 游戏分数
        /// </summary>
        public int score;

        /// <summary>
        /// Display name: nickname alone for a single role, or both names joined by &amp;, so
        /// nicknames A and B give A&amp;B.
        /// </summary>
        public string name {
            get {
                return string.IsNullOrEmpty(nickname2) ? nickname : nickname + "&" + nickname2;
            }
        }

        public bool group {
            get {
                return !string.IsNullOrEmpty(nickname2);
            }
        }

        /// <summary>
        /// True when the local player's nickname matches either name; self1 and self2 each test one
        /// name.
        /// </summary>
        public bool self {
            get {
                return nickname == DataShortcut.GetMyDatail().M_NickName || nickname2 == DataShortcut.GetMyDatail().M_NickName;
            }
        }

        /// <summary>
        /// True when the first name is not the local player or the entry has a second name. A
        /// paired entry therefore counts even when the local player is part of it.
        /// </summary>
        public bool others {
            get {
                return nickname != DataShortcut.GetMyDatail().M_NickName || !string.IsNullOrEmpty(nickname2);
            }
        }

        public bool self1 {
            get {
                return nickname == DataShortcut.GetMyDatail().M_NickName;
            }
        }

        public bool others1 {
            get {
                return nickname != DataShortcut.GetMyDatail().M_NickName;
            }
        }

        public bool self2 {
            get {
                return nickname2 == DataShortcut.GetMyDatail().M_NickName;
            }
        }

        public bool others2 {
            get {
                return !string.IsNullOrEmpty(nickname2) && nickname2 != DataShortcut.GetMyDatail().M_NickName;
            }
        }

        /// <summary>
        /// Casts the stored grade byte directly to GradeLevel.
        /// </summary>
        public GradeLevel gradeLevel {
            get { return (GradeLevel)grade; }
        }
    }

    /// <summary>
    /// 索引（根据数据排名）
    /// </summary>
    protected override int indexerFieldID {
        // DanceStatis adds and reads entries using their shifted rank as the byte key, with 0
        // reserved for an empty entry.
        get {
            return 1;
        }
    }
}
