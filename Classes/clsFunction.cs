/*
 * Writes one audit row per call: Insert_AuditData opens a fresh connection through AccessDB, binds
 * its seven arguments by index as input parameters, runs a parameterised INSERT into tbAuditTrail
 * and disposes the connection whether or not the insert succeeded.
 */
using System.Data;

/// <summary>
/// Shared page functions: the audit trail of every save, update and delete.
/// </summary>
public class clsFunction
{
    public enum eActionCategory { Grade, EditGrade, DeleteGrade }

    public enum eActionComment { NewGradeCreated, GradeEdited, GradeDeleted }

    public void Insert_AuditData(int userId, string date, int actionCategory, int recordId, string operation, int actionComment, string status)
    {
        AccessDB dbobj = new AccessDB();
        try
        {
            dbobj.dbManager.Open();
            // The count must cover indexes 0 to 6 used below; a smaller count makes AddParameters
            // throw IndexOutOfRangeException.
            dbobj.dbManager.CreateParameters(7);
            dbobj.dbManager.AddParameters(0, "@UserId", userId, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(1, "@AuditDate", date, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(2, "@ActionCategory", actionCategory, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(3, "@RecordId", recordId, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(4, "@Operation", operation, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(5, "@ActionComment", actionComment, ParameterDirection.Input);
            dbobj.dbManager.AddParameters(6, "@Status", status, ParameterDirection.Input);
            dbobj.dbManager.ExecuteNonQuery(CommandType.Text,
                "INSERT INTO tbAuditTrail (UserId, AuditDate, ActionCategory, RecordId, Operation, ActionComment, Status) " +
                "VALUES (@UserId, @AuditDate, @ActionCategory, @RecordId, @Operation, @ActionComment, @Status)");
        }
        finally
        {
            // Runs even when Open or the insert throws, so the connection is released while the
            // exception still reaches the caller.
            dbobj.dbManager.Dispose();
        }
    }
}
