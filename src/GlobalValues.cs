using UnityEngine;

/// <summary>
/// Global values.
/// 게임 로직 수치값
/// </summary>
public static class GlobalValues
{
	/// <summary>
	/// These are const, so their values are compiled into every caller. Changing one needs all
	/// referencing code rebuilt.
	/// </summary>
	public const int	fixedAttendListCount				= 28;		// 출석 보상 최대 갯수.

	public const float	battleSpawnDistance					= 6.0f;		// 적 디버프 받을 수 있는 범위
	public const float	alertDistance						= 10.0f;	// 경고 안내기능 표시 범위
	public const float	battleStartDistance					= 5.5f;		// 전투 개시 경고 기능 실행 가능 거리.
	public const float	battleDistance						= 1.0f;		// 전투 개시가 가능한 거리
	public const int	revivalCost							= 1;		// 부활 소모 HP		

	public const int	staminaChargeIntervalMinute			= 10;		// 스테미너 회복량 계산
	public const int	staminaDefaultMaxCount				= 60;		// 스테미너 기본값

	public const float	usedConsumableExpValue				= 2.0f;		// 캐릭터 육성 사용 아이템 수치. (보유경험치*2) / 아이템 가격
	public const float	autoRegameTime						= 5.0f;		// 리셋할 수 있는 최소 PlayTime

	/// <summary>
	/// Must stay below autoMovingPathMaxValue, which is 11.
	/// </summary>
	public const float	autoMovingPathMinValue				= 5.0f;		// 거리 계산시 이동 Path 값이 너무 크지 않도록 조업함.
	public const float	autoMovingPathMaxValue				= 11.0f;	// 위가 min, 아래가 Max 값임

    /// <summary>
    /// Base 180 plus the one-time advancedScoreWeightValue of 180 gives 360, the upper end of the
    /// range in the comment.
    /// </summary>
    public const int    standardScoreValue                  = 180;		// 스코어 계산 (생성) : 걷기 10 이하 180점 시작 (평균 180 ~ 360점)
    public const int    scoreWeightValue                    = 10;  	    // 걸을수록 내려가는 스코어 수치
    public const int    advancedScoreWeightValue            = 180;		// 추가 스코어 계산 : 걷기 시작시 한번만 적용
    
	
	public const int	characterMaxLevel					= 999;		// 캐릭터 레벨 최대값
	public const int	rageEnableLevel						= 1;		// 레이지 활성 레벨
	/// <summary>
	/// Not const, so code can change it at runtime. Its current value is what skill handling
	/// re-adds.
	/// </summary>
	public	static	float	rageRecoveryAmount  			= 100f;		// 레이지 회복량 (스킬 over 에서 설정시 다시 + 해줌.)
	public const float	rageMax								= 10000.0f;	// 최대 레이지값
	public const float	stanceTransStamina					= 0f;		// 스탠스 변환시 소모 레이지값
	public const float	rebornCharacterRevision 			= 0f;		// 환생 재료 비율 수정 (삭제됨)	
	public const float	rebornEquipCombinableRevision 		= 13.3f;	// 환생 장벽 조합사용확률 계산용
	public const float	rebornAbilityCombinableRevision 	= 13.3f;	// 환생 스킬북 조합사용확률 계산용
	public const float	rebornGoldRevision 					= 0.1f;		// 환생 소모 골드 수치보정
	public const int	possibleRebornLevel					= 20;		// 환생 수행 불가 Level
	public const float	enhanceFailAdvantagePercent 		= 0.5f;		// 마이너스 등급 강화 시 실패 보정치 (능력치와 강화비율 대비)
	public const int	maxGradeUpValue						= 10;		// 한번에 올릴 수 있는 최대 등급
	public const int	maxAbilityValueLevel				= 20;		// 강화시 능력치 레벨 최대치
	public const int	maxAbilityValueGrade				= 5;		// 강화시 능력치 랭크 최대치

	public const int	advertiseRewardId					= 6;		// 광고 보상 테이블
	/// <summary>
	/// The value is in seconds: 300 seconds is 5 minutes.
	/// </summary>
	public const float	advertisementViewCoolTime			= 300;		// 광고 쿨타임 5분
	public const int	tutorialClearRewardId				= 7;		// 튜토리얼 클리어 보상 테이블

	// time. sec
	public const double pauseSaveIntervalTime               = 10.0;     // 게임 강제 종료시 정보저장 시간
    public const double rankingUpdateIntervalTime           = 1.0;	    // 랭킹 업데이트 시간
}
