/*
 * Opens the configuration file at a given path as a standalone exe config, takes its
 * "thesaccess.service" section and answers design-time lookups against it: the names of the named
 * configs, the classifier names inside one named config, and the property descriptions of one
 * classifier. The constructor stores the section in _serviceSection, and every lookup method reads
 * only that field.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Configuration;
using LorreNor.ThesAccess.Config.Service;

namespace LorreNor.ThesAccess.Controls.Designtime
{
	internal class ThesAccessConfig
	{
		#region Константы

		/// <summary> Название Extensible-секции конфигурационного файла приложения, отвечающей за конфигурирование библиотеки ThesAccess </summary>
		public const string SectionName = "thesaccess.service";

		#endregion

		#region Поля, свойства

		/// <summary> Секция сервиса ThesAccess конфигурационного профиля </summary>
		private ServiceSection _serviceSection;
		
		#endregion

		#region Конструктор

		/// <summary>
		/// Throws on a null or empty path, or when the file lacks a section of the expected type.
		/// </summary>
		public ThesAccessConfig(string pathToConfig)
		{
			// A null path is traced as "<null>" so the message is written before the argument
			// check throws.
			Debug.WriteLine(String.Format("ThesAccessConfig.ThesAccessConfig(string pathToConfig=\"{0}\")", pathToConfig != null ? pathToConfig : "<null>"));

			// проверить параметры
			if (String.IsNullOrEmpty(pathToConfig))
				throw new ArgumentNullException("pathToConfig");

			// открыть конфигурацию
			ExeConfigurationFileMap configFileMap = new ExeConfigurationFileMap();
			configFileMap.ExeConfigFilename       = pathToConfig;
			// ConfigurationUserLevel.None opens just the mapped file, with no roaming or local
			// user settings merged in.
			System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);

			// получить секцию сервиса
			_serviceSection                       = configuration.Sections[SectionName] as ServiceSection;

			// The "as" cast yields null both when the section is absent and when it has another
			// type, so both cases raise this error.
			if (_serviceSection == null)
				throw new System.InvalidOperationException(string.Format("Конфигурационный профиль \"{0}\". Произошла ошибка при попытке получить конфигурационную секцию \"{1}\".", pathToConfig, SectionName));
		}

		#endregion

		#region Методы

		/// <summary> Получить названия конфигурационных профилей </summary>
		public string[] GetNamedConfigs()
		{
			// Returns null, not an empty array, when no named configs exist, so callers must check
			// for null.
			if (_serviceSection == null || _serviceSection.NamedConfigs.Count == 0)
				return null;

			string[] result = new string[_serviceSection.NamedConfigs.Count];

			for (int i = 0; i < _serviceSection.NamedConfigs.Count; i++)
				result[i] = _serviceSection.NamedConfigs[i].Name;

			return result;
		}

		/// <summary> Получить названия классификаторов конфигурационного профиля </summary>
		public string[] GetNamedConfigClassifiers(string namedConfig)
		{
			if (_serviceSection == null)
				return null;

			ServiceNamedConfigElement namedConfigNode = _serviceSection.NamedConfigs[namedConfig];

			if (namedConfigNode == null)
				return null;

			// A named config with no classifiers gives an empty array, unlike GetNamedConfigs,
			// which gives null.
			string[] result = new string[namedConfigNode.Classifiers.Count];

			for (int i = 0; i < namedConfigNode.Classifiers.Count; i++)
				result[i] = namedConfigNode.Classifiers[i].Name;

			return result;
		}

		/// <summary>
		/// Получить список свойств классификатора
		/// </summary>
		public List<ClassifierPropertyDesc> GetClassifierProperties(string namedConfig, string classifierName)
		{
			// Every failed lookup below returns this empty list, so this method never returns
			// null.
			var result = new List<ClassifierPropertyDesc>();

			// проверить значения
			if (_serviceSection == null)
				return result;

			ServiceNamedConfigElement namedConfigNode = _serviceSection.NamedConfigs[namedConfig];

			if (namedConfigNode == null)
				return result;

			ServiceClassifierElement classifierNode = namedConfigNode.Classifiers[classifierName];

			if (classifierNode == null)
				return result;

			// создать список свойств классификатора
			foreach (ServiceClassifierPropertyElement propertyNode in classifierNode.Properties)
				result.Add(new ClassifierPropertyDesc(propertyNode.Name, propertyNode.Type, propertyNode.Caption));

			return result;
		}

		#endregion
	}
}
