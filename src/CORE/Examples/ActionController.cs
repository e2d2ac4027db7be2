using System;

namespace CORE.Examples
{
	public static class ActionController
	{
		/// <summary>
		/// Включен звук или нет
		/// </summary>
		public static Action<bool> ChangeSoundsState = delegate (bool state) { };
		/// <summary>
		/// Открытие диалога подсказки
		/// </summary>
		public static Action<string, Action> OpenTutorialDialog = delegate (string name, Action action) { };
		/// <summary>
		/// Начало игры
		/// </summary>
		public static Action StartGame = delegate { };
		/// <summary>
		/// Конец игры
		/// </summary>
		public static Action EndGame = delegate { };
		/// <summary>
		/// Пауза во время игры.
		/// </summary>
		public static Action PauseGame = delegate { };
		/// <summary>
		/// Продолжение игры после паузы.
		/// </summary>
		public static Action ContinueGame = delegate { };
		/// <summary>
		/// Была инициализирована карта уровня.
		/// Параметр: Номер уровня.
		/// </summary>
		public static Action<int, float> LevelLoaded = delegate(int levelNumber, float levelTime) { };
		/// <summary>
		/// Уровень успешно пройден.
		/// Параметр: Номер уровня.
		/// </summary>
		public static Action<int> LevelDone = delegate(int levelNumber) { };
		/// <summary>
		/// Игрок проиграл уровень.
		/// Параметр: Номер уровня.
		/// </summary>
		public static Action<int> LevelLose = delegate (int levelNumber) { };
		/// <summary>
		/// Нажата кнопка оценить в главном меню.
		/// </summary>
		public static Action MenuRateClick = delegate { };
		/// <summary>
		/// Нажата кнопка поделиться в главном меню.
		/// </summary>
		public static Action MenuShareClick = delegate { };
		/// <summary>
		/// Нажата кнопка без рекламы в главном меню.
		/// </summary>
		public static Action MenuNoAdsClick = delegate { };
		/// <summary>
		/// Нажата кнопка оценить в диалоге оценки игры.
		/// </summary>
		public static Action RateUsDialogRateClick = delegate { };
		/// <summary>
		/// Нажата кнопка позже в диалоге оценки игры.
		/// </summary>
		public static Action RateUsDialogLaterClick = delegate { };
		/// <summary>
		/// Была произведена успешная покупка.
		/// </summary>
		public static Action<string, double> AfterPurchasing = delegate (string item, double price) { };
	}
}
