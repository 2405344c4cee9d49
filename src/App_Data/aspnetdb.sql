-- Tables of Mono's SqliteMembershipProvider and SqliteRoleProvider, which do not create them.
CREATE TABLE IF NOT EXISTS Users (
    pId GUID NOT NULL PRIMARY KEY,
    Username VARCHAR(255) NOT NULL,
    ApplicationName VARCHAR(255) NOT NULL,
    Email VARCHAR(128),
    Comment VARCHAR(255),
    Password VARCHAR(128) NOT NULL,
    PasswordQuestion VARCHAR(255),
    PasswordAnswer VARCHAR(255),
    IsApproved BOOLEAN,
    LastActivityDate DATETIME,
    LastLoginDate DATETIME,
    LastPasswordChangedDate DATETIME,
    CreationDate DATETIME,
    IsLockedOut BOOLEAN,
    LastLockedOutDate DATETIME,
    FailedPasswordAttemptCount INTEGER,
    FailedPasswordAttemptWindowStart DATETIME,
    FailedPasswordAnswerAttemptCount INTEGER,
    FailedPasswordAnswerAttemptWindowStart DATETIME
);
CREATE TABLE IF NOT EXISTS Roles (
    Rolename VARCHAR(255) NOT NULL,
    ApplicationName VARCHAR(255) NOT NULL
);
CREATE TABLE IF NOT EXISTS UsersInRoles (
    Username VARCHAR(255) NOT NULL,
    Rolename VARCHAR(255) NOT NULL,
    ApplicationName VARCHAR(255) NOT NULL
);
