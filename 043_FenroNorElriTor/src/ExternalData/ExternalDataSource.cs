using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;

namespace FenroNor.ElriTor.ExternalData;

/// <summary>
/// Delegate I/O avec une source de donnée SQL externe (Oracle, MS SqlServer, Access, ODBC...)
/// </summary>
public class ExternalDataSource : IDisposable
{
    /// <summary>
    /// All calls are forwarded to the implementor. Provider-specific behaviour lives in
    /// ExternalDataSourceImp subclasses.
    /// </summary>
    public ExternalDataSource(ExternalDataSourceImp implementor)
    {
        _implementor = implementor;
    }

    private readonly ExternalDataSourceImp _implementor;

    #region Properties

    /// <summary>
    /// Connexion établie ou pas
    /// </summary>
    public bool IsConnected => _implementor.IsConnected;

    /// <summary>
    /// Chemin d'accès à la source de donnée externe
    /// </summary>
    public string Path => _implementor.DataLinkPath;

    /// <summary>
    /// Nom des tables disponibles dans la source de donnée
    /// </summary>
    public StringCollection TableNames => _implementor.TableNames;

    /// <summary>
    /// Nom des vues disponibles dans la source de donnée
    /// </summary>
    public StringCollection ViewsNames => _implementor.ViewsNames;

    #endregion

    /// <summary>
    /// Méthode à appeler juste avant le premier appel des autres méthodes
    /// </summary>
    public void Connect()
    {
        _implementor.Connect();
    }

    /// <summary>
    /// Méthode à appeler juste après les opérations sur la connexion
    /// </summary>
    public void Disconnect()
    {
        _implementor.Disconnect();
    }

    /// <summary>
    /// Retoune la structure d'une table externe
    /// </summary>
    /// <param name="tableName">Nom de la table à requêter</param>
    /// <param name="reConnect">Précise si on doit déconnecter la connexion automatiquement à la fin des opérations</param>
    public ColumnDescriptorCollection GetTableColumns(string tableName, bool reConnect = false)
    {
        return _implementor.GetTableColumns(tableName, reConnect);
    }

    /// <summary>
    /// Retoune le nom des colonnes d'une table externe
    /// </summary>
    /// <param name="tableName">Nom de la table à requêter</param>
    public System.Collections.Generic.List<string> GetTableColumnNames(string tableName)
    {
        return _implementor.GetTableColumnNames(tableName);
    }

    /// <summary>
    /// Retourne les lignes de la table indiquée avec les colonnes indiquées
    /// </summary>
    /// <param name="tableName">Nom de la table</param>
    /// <param name="columns">Nom des colonnes sélectionnées</param>
    /// <returns>Un DataTable avec le nom 'tableName' contenant les colonnes demandées</returns>
    public DataTable GetDataTable(string tableName, StringCollection columns)
    {
        return _implementor.GetDataTable(tableName, columns);
    }

    /// <summary>
    /// Retourne les lignes de la requête select indiquée
    /// </summary>
    /// <param name="sqlSelectQuery">Requête select à exécuter</param>
    public DataTable GetData(string sqlSelectQuery)
    {
        return _implementor.GetData(sqlSelectQuery);
    }

    /// <summary>
    /// Retourne les lignes de la requête select indiquée
    /// </summary>
    /// <param name="sqlSelectQuery">Requête select à exécuter</param>
    /// <param name="parameters">Liste de paramètres à passer à la requête</param>
    public DataTable GetData(string sqlSelectQuery, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, object>> parameters)
    {
        return _implementor.GetData(sqlSelectQuery, parameters);
    }

    /// <summary>
    /// Enregistre les modications effectuées sur un DataTable.
    /// Une transaction est utilisée pour garantir la cohérence en cas d'erreur.
    /// </summary>
    /// <param name="table">Données à enregistrer</param>
    /// <param name="changedRows">Lignes modifiées (indique les colonnes modifiées)</param>
    /// <param name="linkColumns">Colonnes "où"</param>
    public void CommitDataTableChanges(DataTable table, System.Collections.Generic.Dictionary<DataRow, StringCollection> changedRows, StringCollection linkColumns)
    {
        _implementor.CommitDataTableChanges(table, changedRows, linkColumns);
    }

    /// <summary>
    /// Detecter si la table ou la vue est modifiable par le moteur Oracle.
    /// </summary>
    /// <param name="tableOrViewName">Nom de la table ou de la vue</param>
    public bool IsUpdatable(string tableOrViewName)
    {
        return _implementor.IsUpdatable(tableOrViewName);
    }

    /// <summary>
    /// Retourne le nom de l'objet décoré (table,view,colonne) suivant le moteur Oracle ou SqlServer.
    /// </summary>
    /// <param name="name">Nom de l'objet</param>
    /// <returns>Le nom de l'objet décoré</returns>
    public string DecorateDbEntityName(string name)
    {
        return _implementor.DecorateDbEntityName(name);
    }

    /// <summary>
    /// Disposing only closes the connection, and the same instance can connect again afterwards.
    /// The cached schema lists are kept.
    /// </summary>
    public void Dispose()
    {
        _implementor?.Disconnect();
    }

    /// <summary>
    /// Clears all connections from the OLE DB object pool so that subsequent opens
    /// re-enumerate the data link providers from the registry. Essential at startup
    /// after the installer (re)registers new OLE DB data link providers: any
    /// connection pooled during an earlier enumeration would otherwise replay the
    /// stale provider list indefinitely.
    /// </summary>
    public static void ReleaseOleDbConnectionPool()
    {
        // A failure to clear the pool is logged and swallowed, so startup continues.
        try
        {
            OleDbConnection.ReleaseObjectPool();
        }
        catch (Exception e)
        {
            ExternalDataSourceImp.Log.Error($"[{nameof(ReleaseOleDbConnectionPool)}]", e);
        }
    }
}
