/* 奖励卡片模式 (RewardCard 持有, 尚无取值) */
public enum RewardCardMode
{
}
