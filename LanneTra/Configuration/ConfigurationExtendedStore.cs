/*
 * Keeps the configuration engine's extension registrations grouped by extension scope and builds
 * from them a snapshot of variable and file definitions. RegisterData feeds extensions into
 * per-scope groups and counts changes. Update then merges the base inventory data with the latest
 * item of every group, and returns either the same instance or a new store. A new store shares the
 * same scope dictionary with the store it came from, so later registrations made through either
 * instance land in the same groups. Equality rests on the change iteration and on an id built from
 * the latest extension ids.
 */
namespace LanneTra.Configuration;

using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Внутренний класс для хранения всех необходимых расширений для движка конфигурирования.
/// </summary>
internal sealed class ConfigurationExtendedStore : IEquatable<ConfigurationExtendedStore>
{
    /// <summary>
    /// One group per scope, created on first use in RegisterData and reused by every store produced
    /// through Update.
    /// </summary>
    private readonly Dictionary<ExtensionScope, ExtensionStoreItemsGroup> extensionsStore;
    private readonly IReadOnlyList<ConfigurationVariableDefinition> extendedVariables;
    private readonly IReadOnlyList<ConfigurationFileDefinition> extendedFiles;
    private readonly HashSet<RegisterExtensionData> lastExtensions;

    private readonly long changeIteration;
    private readonly string id;

    /// <summary>
    /// Counts the registrations since the last Update that left their group at the given iteration;
    /// zero lets Update return this instance without rebuilding.
    /// </summary>
    private int changeCount;

    /// <summary>
    /// Создает экземпляр хранилища. Пустой экземпляр с начальными данными (Итерация измения == -1).
    /// </summary>
    /// <param name="inventoryData">Данные по начальному состоянию рабочей среды.</param>
    /// <param name="changeIteration">Начальный номер итерации изменения.</param>
    public ConfigurationExtendedStore(ApplicationInventoryData inventoryData, long changeIteration)
    {
        this.id = string.Empty;
        this.changeIteration = changeIteration;
        this.extensionsStore = new Dictionary<ExtensionScope, ExtensionStoreItemsGroup>();
        this.extendedVariables = inventoryData.Variables;
        this.extendedFiles = inventoryData.Files;
        this.lastExtensions = new HashSet<RegisterExtensionData>();
    }

    /// <summary>
    /// Создает экземпляр хранилища на основе уже подготовленных данных хранилища.
    /// </summary>
    /// <param name="id">Идентификатор хранилища (на основе последних версий пакетов расширения).</param>
    /// <param name="changeIteration">Итерация измения.</param>
    /// <param name="store">Хранилище.</param>
    /// <param name="extendedVariables">Расширенные переменные.</param>
    /// <param name="extendedFiles">Расширенные файлы.</param>
    /// <param name="lastExtensions">Последние версии пакетов расширения.</param>
    private ConfigurationExtendedStore(string id, long changeIteration, Dictionary<ExtensionScope, ExtensionStoreItemsGroup> store, IReadOnlyList<ConfigurationVariableDefinition> extendedVariables, IReadOnlyList<ConfigurationFileDefinition> extendedFiles, HashSet<RegisterExtensionData> lastExtensions)
    {
        this.lastExtensions = lastExtensions ?? throw new ArgumentNullException(nameof(lastExtensions));
        this.id = id ?? throw new ArgumentNullException(nameof(id));
        this.extensionsStore = store ?? throw new ArgumentNullException(nameof(store));
        this.changeIteration = changeIteration;

        // Null or empty lists become shared empty arrays, so the properties never return null.
        if (extendedVariables == null || extendedVariables.Count == 0)
        {
            this.extendedVariables = Array.Empty<ConfigurationVariableDefinition>();
        }
        else
        {
            this.extendedVariables = extendedVariables;
        }

        if (extendedFiles == null || extendedFiles.Count == 0)
        {
            this.extendedFiles = Array.Empty<ConfigurationFileDefinition>();
        }
        else
        {
            this.extendedFiles = extendedFiles;
        }
    }

    /// <summary>
    /// Получает идентификатор хранилища (на основе последних версий пакетов расширения).
    /// </summary>
    public string Id => this.id;

    /// <summary>
    /// Получает итерацию измения.
    /// </summary>
    public long ChangeIteration => this.changeIteration;

    /// <summary>
    /// Получает расширенные переменные.
    /// </summary>
    public IReadOnlyList<ConfigurationVariableDefinition> ExtendedVariables => this.extendedVariables;

    /// <summary>
    /// Получает расширенные файлы. 
    /// </summary>
    public IReadOnlyList<ConfigurationFileDefinition> ExtendedFiles => this.extendedFiles;

    /// <summary>
    /// Получает последние версии пакетов расширения.
    /// </summary>
    public IReadOnlyCollection<RegisterExtensionData> LastExtensions => this.lastExtensions;

    /// <inheritdoc/>
    public bool Equals(ConfigurationExtendedStore? other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return this.changeIteration == other.changeIteration && string.Equals(this.id, other.id, StringComparison.Ordinal);
    }

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        return ReferenceEquals(this, obj) || (obj is ConfigurationExtendedStore configurationStore && this.Equals(configurationStore));
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Hashing only the id stays consistent with Equals, since equal stores always share an id.
        return this.id.GetHashCode();
    }

    public void RegisterData(ApplicationScope applicationScope, long iteration, RegisterExtensionData registerExtensionData)
    {
        // A scope seen for the first time gets a new group keyed by that scope.
        if (!this.extensionsStore.TryGetValue(registerExtensionData.ExtensionScope, out ExtensionStoreItemsGroup? group))
        {
            group = new ExtensionStoreItemsGroup(registerExtensionData.ExtensionScope);
            this.extensionsStore[registerExtensionData.ExtensionScope] = group;
        }

        // Any exception reported by the group is discarded; the outcome is judged only by the
        // group's change iteration afterwards.
        group.TryRegisterExtension(applicationScope, registerExtensionData, iteration, out Exception? _);

        // The count rises only when the group now reports the passed iteration as its change
        // iteration; for example, registering at iteration 5 counts if group.ChangeIteration is 5
        // after the call.
        if (iteration == group.ChangeIteration)
        {
            this.changeCount++;
        }
    }

    /// <summary>
    /// Создает актуальное хранилище определений переменных и файлов (на основе нового состояния рабочей среды).
    /// </summary>
    /// <param name="newInventoryData">Новое состояние рабочей среды.</param>
    /// <returns>Актуальное хранилище.</returns>
    public ConfigurationExtendedStore Update(ApplicationInventoryData newInventoryData)
    {
        if (newInventoryData is null)
        {
            throw new ArgumentNullException(nameof(newInventoryData));
        }

        if (this.changeCount == 0)
        {
            return this;
        }

        // Resetting before the rebuild means a second Update with no new registrations returns
        // this instance at once.
        this.changeCount = 0;

        List<ConfigurationVariableDefinition> extendedVariables = new(newInventoryData.Variables);
        List<ConfigurationFileDefinition> extendedFiles = new(newInventoryData.Files);
        List<RegisterExtensionData> lastExtensions = [];

        long changeIteration = this.changeIteration;

        foreach (ExtensionStoreItemsGroup group in this.extensionsStore.Values)
        {
            // Groups with no last item add nothing and do not raise the change iteration.
            if (!group.TryGetLast(out ExtensionStoreItem item))
            {
                continue;
            }

            // The result is the largest of the current iteration and the iterations of groups that
            // have an item; for example, current 3 with groups at 4 and 7 gives 7.
            if (changeIteration < group.ChangeIteration)
            {
                changeIteration = group.ChangeIteration;
            }

            extendedVariables.AddRange(item.Variables);
            extendedFiles.AddRange(item.Files);
            lastExtensions.Add(item.ExtensionData);
        }

        // The comparison ignores order. If the same latest extensions are found, this instance is
        // returned, and the lists rebuilt from newInventoryData are dropped.
        if (this.lastExtensions.SetEquals(lastExtensions))
        {
            return this;
        }

        // With no latest extensions the id is empty, as for a store made by the public
        // constructor.
        if (lastExtensions.Count == 0)
        {
            return new ConfigurationExtendedStore(string.Empty, changeIteration, this.extensionsStore, extendedVariables, extendedFiles, [..lastExtensions]);
        }

        // Sorting makes the id independent of the order in which the dictionary enumerates scopes.
        lastExtensions.Sort();
        StringBuilder sb = new StringBuilder();
        foreach (RegisterExtensionData item in lastExtensions)
        {
            sb.Append(item.Id);
            sb.Append(';');
        }

        // Drops the trailing separator; the list is non-empty here, so ids "a" and "b" give the id
        // "a;b".
        sb.Length--;
        return new ConfigurationExtendedStore(sb.ToString(), changeIteration, this.extensionsStore, extendedVariables, extendedFiles, [..lastExtensions]);
    }
}
