using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

/// <summary>
/// Gives the pages their database manager over the connection string "ConnectionString" of
/// Web.config.
/// </summary>
public class AccessDB
{
    public DBManager dbManager = new DBManager(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
}

/// <summary>
/// Runs one command at a time: Open, CreateParameters, AddParameters, then an Execute call, after
/// which the output values stay readable through Parameters. Open starts a new connection whether
/// or not the last one was closed or disposed.
/// </summary>
public class DBManager : IDisposable
{
    readonly string connectionString;
    MySqlConnection connection;

    public MySqlParameter[] Parameters { get; private set; }

    public DBManager(string connectionString)
    {
        this.connectionString = connectionString;
    }

    public void Open()
    {
        Close();
        connection = new MySqlConnection(connectionString);
        connection.Open();
    }

    public void Close()
    {
        if (connection != null)
            connection.Dispose();
        connection = null;
    }

    public void Dispose()
    {
        Close();
    }

    public void CreateParameters(int count)
    {
        Parameters = new MySqlParameter[count];
    }

    public void AddParameters(int index, string name, object value, ParameterDirection direction)
    {
        Parameters[index] = new MySqlParameter(name, value) { Direction = direction };
    }

    public void AddParameters(int index, string name, object value, ParameterDirection direction, int size)
    {
        AddParameters(index, name, value, direction);
        Parameters[index].Size = size;
    }

    public DataSet ExecuteDataSet(CommandType commandType, string commandText)
    {
        DataSet dataSet = new DataSet();
        using (MySqlDataAdapter adapter = new MySqlDataAdapter(CreateCommand(commandType, commandText)))
            adapter.Fill(dataSet);
        return dataSet;
    }

    public int ExecuteNonQuery(CommandType commandType, string commandText)
    {
        return CreateCommand(commandType, commandText).ExecuteNonQuery();
    }

    MySqlCommand CreateCommand(CommandType commandType, string commandText)
    {
        MySqlCommand command = new MySqlCommand(commandText, connection) { CommandType = commandType };
        command.Parameters.AddRange(Parameters);
        return command;
    }
}
