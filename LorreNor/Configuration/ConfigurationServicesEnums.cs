using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

using LorreNor.Shared;
using LorreNor.Utils;

namespace LorreNor.Configuration
{
    /// <summary>Предоставляет методы управления профолями.</summary>
    public interface IProfileService
    {
        /// <summary>
        /// Загружен ли данный профиль
        /// </summary>
        /// <param name="profileInfo">Информация о профиле</param>
        /// <returns>true если загружен, false если не загружен</returns>
        bool IsDownloaded(ProfileInfo profileInfo);

        /// <summary>
        /// Загрузить профиль локально
        /// </summary>
        /// <param name="profileInfo">Информация о профиле</param>
        void Download(ProfileInfo profileInfo);

        /// <summary>
        /// Загрузить профиль локально
        /// </summary>
        /// <param name="profileInfo">Информация о профиле</param>
        /// <param name="dataProvider">Поставщик данных профиля</param>
        void Download(ProfileInfo profileInfo, IProfileDataProvider dataProvider);

        /// <summary>
        /// Является ли профиль статическим
        /// </summary>
        /// <param name="profileInfo">Информация о профиле</param>
        bool IsStatic(ProfileInfo profileInfo);
    }

    /// <summary>Поставщик данных профиля</summary>
    public interface IProfileDataProvider
    {
        /// <summary>Создает данные профиля</summary>
        /// <param name="profileInfo">Информация о профиле</param>
        /// <param name="dataFile">Файл данных профиля</param>
        /// <returns>Данные профиля</returns>
        Configuration.ProfileData CreateProfileData(Configuration.ProfileInfo profileInfo, System.IO.FileInfo dataFile);
    }

    /// <summary>Предоставляет методы получения данных профиля.</summary>
    public interface IProfileDataService
    {
        /// <summary>
        /// Получить данные профиля
        /// </summary>
        /// <param name="profileInfo">Информация о профиле</param>
        System.IO.Stream GetProfileData(Configuration.ProfileInfo profileInfo);
    }

    /// <summary>Предоставляет методы получения данных конфигурации.</summary>
    public interface IConfigurationDataService
    {
        /// <summary>
        /// Проверяет существует ли профиль
        /// </summary>
        /// <param name='profileInfo'>Информация о профиле</param>
        Boolean HasProfile(ProfileInfo profileInfo);
        
        /// <summary>
        /// Получить список статических профилей
        /// </summary>
        IList<String> GetStaticProfilesList();

        /// <summary>
        /// Пытается получить секцию конфигурации
        /// </summary>
        /// <typeparam name="TSection">Тип секции конфигурации</typeparam>
        /// <param name="profileInfo">Информация о профиле</param>
        /// <param name="section">Секция конфигурации</param>
        /// <returns>true если секция существует, иначе false</returns>
        Boolean TryGetInvariantSection<TSection>(ProfileInfo profileInfo, out TSection section);
    }
}
