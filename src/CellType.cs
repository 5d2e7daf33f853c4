/*
 * Cell categories; each one selects which probability set Point's constructor draws from.
 */
namespace CLFDIP
{ 
    public enum CellType{PFCell, TFCell, TFHighCell, EmptyCell}
}
