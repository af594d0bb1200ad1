/*
 * Provides UI text in six languages. The constructor registers one key-to-text table per language
 * in a static map, then fills each table with the same nineteen English keys. The static
 * Localization field picks the active language, and LoadTextByLocaliz looks a key up in that
 * language's table. The RU and UK tables carry translated text, while the EN_US, EN_GB, FR and DE
 * tables map each key to its English text.
 */
using System.Collections; using System.Collections.Generic;
using UnityEngine;


public class LocalizationManager
{
    /// <summary>
    /// Static and shared by all instances. The constructor fills it with Add, so it is populated
    /// only after a LocalizationManager has been built, and a second construction throws
    /// ArgumentException on the repeated RU key.
    /// </summary>
    static Dictionary<Enums.LocalizationEnum, Dictionary<string, string>> Localizations = new Dictionary<Enums.LocalizationEnum, Dictionary<string, string>>();
    /// <summary>
    /// Holds the most recently constructed instance.
    /// </summary>
    public static LocalizationManager Instance;

    /// <summary>
    /// Active language for every lookup. Assigning it has no side effect of its own;
    /// GameManagerSingleton.ThrowLocalizationEvent is what signals subscribers and saves the
    /// choice.
    /// </summary>
    public static Enums.LocalizationEnum Localization = Enums.LocalizationEnum.EN_US;

    /// <summary>
    /// One table per language. Each is referenced from Localizations, so the entries added to these
    /// fields are what lookups see.
    /// </summary>
    private Dictionary<string, string> LocalizationRU = new Dictionary<string, string>();
    private Dictionary<string, string> LocalizationUK = new Dictionary<string, string>();
    private Dictionary<string, string> LocalizationENUS = new Dictionary<string, string>();
    private Dictionary<string, string> LocalizationENGB = new Dictionary<string, string>();
    private Dictionary<string, string> LocalizationFR = new Dictionary<string, string>();
    private Dictionary<string, string> LocalizationDE = new Dictionary<string, string>();

    public LocalizationManager()
    {
        Instance = this;


        // The tables are registered while still empty and filled afterwards. This works because
        // Localizations holds references to the same Dictionary objects, not copies.
        Localizations.Add(Enums.LocalizationEnum.RU, LocalizationRU);
        Localizations.Add(Enums.LocalizationEnum.UK, LocalizationUK);
        Localizations.Add(Enums.LocalizationEnum.EN_US, LocalizationENUS);
        Localizations.Add(Enums.LocalizationEnum.EN_GB, LocalizationENGB);
        Localizations.Add(Enums.LocalizationEnum.FR, LocalizationFR);
        Localizations.Add(Enums.LocalizationEnum.DE, LocalizationDE);

        //Add NEw translation to the all dictionaries

        #region RussianTranslation
        LocalizationRU.Add("Shop", "Магазин");
        // Keys are the English UI phrases, and all six tables hold the same nineteen keys. A key
        // added to only some tables makes LoadTextByLocaliz throw for the languages that lack it.
        LocalizationRU.Add("Next", "Далее");
        LocalizationRU.Add("Clear", "Очистить");
        LocalizationRU.Add("Enter Player Name", "Введите имя игрока");
        LocalizationRU.Add("Player Items", "Мои предметы");
        LocalizationRU.Add("Fortuna", "Фортуна");
        LocalizationRU.Add("Time to unlock", "Время до разблокировки");
		LocalizationRU.Add("Achievements", "Достижения");
		LocalizationRU.Add("Select Thematic", "Выберите тематику");
		LocalizationRU.Add("Select Level", "Выберите уровень");
		LocalizationRU.Add("Choose", "Выбрать");
		LocalizationRU.Add("Remove", "Удалить");
		LocalizationRU.Add("Choose Level Data", "Выберите данные уровня");
		LocalizationRU.Add("Get Bonus", "Получен бонус");
        LocalizationRU.Add("Level Cleared", "Уровень пройден");
        LocalizationRU.Add("Level Failed", "Уровень не пройден");
        LocalizationRU.Add("Share to Facebook", "Рассказать в Фейсбуке");
        LocalizationRU.Add("Paused", "Пауза");
        LocalizationRU.Add("Loading", "Загрузка");
        #endregion RussianTranslation

        #region EN_US
        // The English tables map each key to itself, so with EN_US selected a lookup of Level
        // Failed returns Level Failed.
        LocalizationENUS.Add("Shop", "Shop");
        LocalizationENUS.Add("Next", "Next");
        LocalizationENUS.Add("Clear", "Clear");
        LocalizationENUS.Add("Enter Player Name", "Enter Player Name");
        LocalizationENUS.Add("Player Items", "Player Items");
        LocalizationENUS.Add("Fortuna", "Fortuna");
        LocalizationENUS.Add("Time to unlock", "Time to unlock");
		LocalizationENUS.Add("Achievements", "Achievements");
		LocalizationENUS.Add("Select Thematic", "Select Thematic");
		LocalizationENUS.Add("Select Level", "Select Level");
		LocalizationENUS.Add("Choose", "Choose");
		LocalizationENUS.Add("Remove", "Remove");
		LocalizationENUS.Add("Choose Level Data", "Choose Level Data");
		LocalizationENUS.Add("Get Bonus", "Get Bonus");
        LocalizationENUS.Add("Level Cleared", "Level Cleared");
        LocalizationENUS.Add("Level Failed", "Level Failed");
        LocalizationENUS.Add("Share to Facebook", "Share to Facebook");
        LocalizationENUS.Add("Paused", "Paused");
        LocalizationENUS.Add("Loading", "Loading");
        #endregion EN_US

        #region EN_GB
        LocalizationENGB.Add("Shop", "Shop");
        LocalizationENGB.Add("Next", "Next");
        LocalizationENGB.Add("Clear", "Clear");
        LocalizationENGB.Add("Enter Player Name", "Enter Player Name");
        LocalizationENGB.Add("Player Items", "Player Items");
        LocalizationENGB.Add("Fortuna", "Fortuna");
        LocalizationENGB.Add("Time to unlock", "Time to unlock");
		LocalizationENGB.Add("Achievements", "Achievements");
		LocalizationENGB.Add("Select Thematic", "Select Thematic");
		LocalizationENGB.Add("Select Level", "Select Level");
		LocalizationENGB.Add("Choose", "Choose");
		LocalizationENGB.Add("Remove", "Remove");
		LocalizationENGB.Add("Choose Level Data", "Choose Level Data");
		LocalizationENGB.Add("Get Bonus", "Get Bonus");
        LocalizationENGB.Add("Level Cleared", "Level Cleared");
        LocalizationENGB.Add("Level Failed", "Level Failed");
        LocalizationENGB.Add("Share to Facebook", "Share to Facebook");
        LocalizationENGB.Add("Paused", "Paused");
        LocalizationENGB.Add("Loading", "Loading");
        #endregion EN_GB

        #region FR
        // The French and German entries hold the English text, so selecting FR or DE displays
        // English.
        LocalizationFR.Add("Shop", "Shop");
        LocalizationFR.Add("Next", "Next");
        LocalizationFR.Add("Clear", "Clear");
        LocalizationFR.Add("Enter Player Name", "Enter Player Name");
        LocalizationFR.Add("Player Items", "Player Items");
        LocalizationFR.Add("Fortuna", "Fortuna");
        LocalizationFR.Add("Time to unlock", "Time to unlock");
		LocalizationFR.Add("Achievements", "Achievements");
		LocalizationFR.Add("Select Thematic", "Select Thematic");
		LocalizationFR.Add("Select Level", "Select Level");
		LocalizationFR.Add("Choose", "Choose");
		LocalizationFR.Add("Remove", "Remove");
		LocalizationFR.Add("Choose Level Data", "Choose Level Data");
		LocalizationFR.Add("Get Bonus", "Get Bonus");
        LocalizationFR.Add("Level Cleared", "Level Cleared");
        LocalizationFR.Add("Level Failed", "Level Failed");
        LocalizationFR.Add("Share to Facebook", "Share to Facebook");
        LocalizationFR.Add("Paused", "Paused");
        LocalizationFR.Add("Loading", "Loading");
        #endregion FR

        #region DE
        LocalizationDE.Add("Shop", "Shop");
        LocalizationDE.Add("Next", "Next");
        LocalizationDE.Add("Clear", "Clear");
        LocalizationDE.Add("Enter Player Name", "Enter Player Name");
        LocalizationDE.Add("Player Items", "Player Items");
        LocalizationDE.Add("Fortuna", "Fortuna");
        LocalizationDE.Add("Time to unlock", "Time to unlock");
		LocalizationDE.Add("Achievements", "Achievements");
		LocalizationDE.Add("Select Thematic", "Select Thematic");
		LocalizationDE.Add("Select Level", "Select Level");
		LocalizationDE.Add("Choose", "Choose");
		LocalizationDE.Add("Remove", "Remove");
		LocalizationDE.Add("Choose Level Data", "Choose Level Data");
		LocalizationDE.Add("Get Bonus", "Get Bonus");
        LocalizationDE.Add("Level Cleared", "Level Cleared");
        LocalizationDE.Add("Level Failed", "Level Failed");
        LocalizationDE.Add("Share to Facebook", "Share to Facebook");
        LocalizationDE.Add("Paused", "Paused");
        LocalizationDE.Add("Loading", "Loading");
        #endregion DE

        #region UA
        // This table holds Ukrainian text and is the one stored under LocalizationEnum.UK,
        // separate from the EN_GB table.
        LocalizationUK.Add("Shop", "Магазин");
        LocalizationUK.Add("Next", "Далі");
        LocalizationUK.Add("Clear", "Очистити");
        LocalizationUK.Add("Enter Player Name", "Введіть ім'я Ігрока");
        LocalizationUK.Add("Player Items", "Предмети");
        LocalizationUK.Add("Fortuna", "Фортуна");
        LocalizationUK.Add("Time to unlock", "Час до розблокування");
		LocalizationUK.Add("Achievements", "Досягнення");
		LocalizationUK.Add("Select Thematic", "Виберіть Тематику");
		LocalizationUK.Add("Select Level", "Виберіть Рівень");
		LocalizationUK.Add("Choose", "Вибрати");
		LocalizationUK.Add("Remove", "Видалити");
		LocalizationUK.Add("Choose Level Data", "Виберіть данні рівня");
		LocalizationUK.Add("Get Bonus", "Отримано бонус");
         LocalizationUK.Add("Level Cleared", "Рівень пройдено");
        LocalizationUK.Add("Level Failed", "Рівень не пройдено");
        LocalizationUK.Add("Share to Facebook", "Розповісти в Фейсбуці");
        LocalizationUK.Add("Paused", "Пауза");
        LocalizationUK.Add("Loading", "Завантаження");
        #endregion UA
    }


     /// <summary>
     /// Looks the key up in the active language's table with two indexers. It throws
     /// KeyNotFoundException when the key is missing from that table, or when no
     /// LocalizationManager has been constructed and Localizations is still empty. Example: with
     /// Localization set to RU, Paused returns Пауза.
     /// </summary>
     public static string LoadTextByLocaliz(string key)
    {
        string returnVal = string.Empty;
        returnVal = Localizations[Localization][key];
        return returnVal;
    }

}
