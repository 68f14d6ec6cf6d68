-- Stand-in for the data source's foreign-key catalog table, for Debian's SQLite ODBC driver:
-- the columns that xfODBCDataObjectEnumerator reads, and no rows.
CREATE TABLE GENESIS_FORKEYS (
  F_P_DATABASE VARCHAR(30),
  F_P_OWNER VARCHAR(30),
  F_P_TABLE VARCHAR(30),
  F_P_COLUMN VARCHAR(30),
  F_F_DATABASE VARCHAR(30),
  F_F_OWNER VARCHAR(30),
  F_F_TABLE VARCHAR(30),
  F_F_COLUMN VARCHAR(30),
  F_SEQ INTEGER,
  F_F_NAME VARCHAR(30),
  F_P_NAME VARCHAR(30)
);
