/*
 * Members take implicit values from zero: NoError is 0 and is the default for an unset field, and
 * UndefinedValidators is 12.
 */
namespace TelsaLor.Client.BusinessLayer.Enum
{
    public enum ExcelImportExportErrorTypeEnum
    {
        NoError,
        EmptyFile,
        OpenFile,
        ReadFile,
        WriteFile,
        UnknownColumnName,
        RequiredColumn,
        ExpectedColumnName,
        RequiredCellValue,
        TextLengthExceeded,
        DataType,
        RepeatedKey,
        UndefinedValidators
    }
}
